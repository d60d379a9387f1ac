/*
 * Checks the service locator built at test start: each listed service must resolve, two must
 * resolve to the program's own concrete types, and three shared ones must come back as one
 * instance on repeated lookups.
 */
using System;
using CommonServiceLocator;
using MiraLor.NewFeatures;
using MiraLor.RecentFiles;
using MiraLor.Utils.Analytics;
using OfficeSuite.Settings;
using Prism.Events;
using QuareFen.Office.AppMode;
using QuareFen.Office.AutoUpdate;
using QuareFen.Office.Controls.FileMenuWindow.Account.ViewModels;
using QuareFen.Office.Controls.FileMenuWindow.FileNew;
using QuareFen.Office.OfficeSuiteUrl;
using QuareFen.Office.Services;
using WordApp.Settings;
using Xunit;

namespace WordApp.Tests
{
    public class Job01StartTests
    {
        /// <summary>
        /// Job 1: the dependency setup at start registers every service that App.OnStartup, the
        /// recent files, the documents and the file menu (FileMenuView) take from the service
        /// locator; the shared ones are one instance each.
        /// </summary>
        [Fact]
        public void StartRegistersTheServicesTheWindowAndItsDocumentsTake()
        {
            // Other tests also read this locator from TestApp; this test only resolves from it and
            // registers nothing.
            IServiceLocator services = TestApp.Services;

            Assert.NotNull(services.GetInstance<IGA4Analytics>());
            Assert.NotNull(services.GetInstance<IRecentFilesRepository>());
            Assert.NotNull(services.GetInstance<QuareFen.Core.Contracts.Interfaces.ILogger>());
            Assert.NotNull(services.GetInstance<WordApp.Utils.IDispatcher>());
            Assert.NotNull(services.GetInstance<IUpdateChannelStore>());
            // The factory is resolved and then called, so this checks both its registration and
            // what it builds; a null factory would throw instead of failing the assertion.
            Assert.NotNull(services.GetInstance<Func<IBetaChannelViewModel>>()());
            Assert.NotNull(services.GetInstance<IOfficeSuiteUrlBuilder>());
            Assert.NotNull(services.GetInstance<IRecoveryFilesManager>());
            Assert.NotNull(services.GetInstance<IApplicationMode>());
            Assert.NotNull(services.GetInstance<IPaidTemplates>());
            Assert.NotNull(services.GetInstance<ProfileImages>());
            // IsType wants the exact type, so a registered subclass of DocumentsWhatIsNew would
            // fail.
            Assert.IsType<DocumentsWhatIsNew>(services.GetInstance<WhatIsNewFeatures>());
            Assert.IsType<WordWelcomeDialogData>(services.GetInstance<MiraLor.Controls.Dialogs.WelcomeOnboarding.IWelcomeDialogData>());

            // Same compares references, so a registration that builds a new instance per lookup
            // fails even if the instances are equal.
            Assert.Same(services.GetInstance<IEventAggregator>(), services.GetInstance<IEventAggregator>());
            Assert.Same(services.GetInstance<ISharedSettingsRepository>(), services.GetInstance<ISharedSettingsRepository>());
            Assert.Same(services.GetInstance<IApplicationSettingsRepository>(), services.GetInstance<IApplicationSettingsRepository>());
        }
    }
}
