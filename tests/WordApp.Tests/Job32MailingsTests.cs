using System.Linq;
using WordApp.Dialogs.Mailings.Labels.ViewModels;
using Xunit;

namespace WordApp.Tests
{
    public class Job32MailingsTests
    {
        /// <summary>
        /// Job 32: the labels dialog's view model, made as the Labels command makes it, lists the
        /// sheets of page printers by name and previews the one chosen; the continuous-feed
        /// printers get only the dot-matrix sheets, and a product number outside the list is
        /// refused.
        /// </summary>
        [Fact]
        public void LabelsFollowThePrinterTypeAndTheChosenSheet()
        {
            var labels = new LabelsViewModel();

            Assert.Equal(EPrinterType.PagePrinter, labels.PrinterType);
            Assert.NotEmpty(labels.ProductNumbers);
            Assert.All(labels.ProductNumbers, label => Assert.False(label.dotMatrixLabel));
            Assert.Equal(labels.ProductNumbers.Select(l => l.name).OrderBy(n => n), labels.ProductNumbers.Select(l => l.name));

            labels.SelectedProductNumberIndex = labels.ProductNumbers.Count - 1;
            Assert.Equal(labels.ProductNumbers.Last().name, labels.CurrentLabel.name);
            Assert.Equal(labels.CurrentLabel.name, labels.LabelVM.Type);

            labels.ChangePrinterTypeCommand.Execute(EPrinterType.ContinuousFeedPrinter);
            Assert.Equal(0, labels.SelectedProductNumberIndex);
            Assert.All(labels.ProductNumbers, label => Assert.True(label.dotMatrixLabel));

            labels.SelectedProductNumberIndex = labels.ProductNumbers.Count;
            Assert.Equal(0, labels.SelectedProductNumberIndex);
        }
    }
}
