/*
 * Keeps a list of IPropertyUpdate subscribers and refreshes each of them on demand. It decides
 * whether property changes may be applied by asking the shared document view model about command
 * flags. Subclasses reach that document view model through the protected field or the
 * DocumentViewModel property.
 */
using System.Collections.Generic;
using MiraLor;
using WordApp.ViewModels;
using System.Linq;

namespace WordApp.DocProperties
{
    /// <summary>
    /// Base view model for properties that need to be updated when the selection is changed.
    /// </summary>
    public class BasePropertiesViewModel : ViewModelBase, IPropertyUpdateCollection
    {
        protected readonly WordDocumentViewModel _documentViewModel;
        private List<IPropertyUpdate> objectsToUpdate = new List<IPropertyUpdate>();

        public BasePropertiesViewModel(WordDocumentViewModel documentViewModel)
        {
            _documentViewModel = documentViewModel;
        }

        public bool CanApplyProperty(object arg)
        {
            return _documentViewModel.CanExecuteCommandWithFlags(CommandTypeFlags.ChangeCommand); 
        }

        public bool CanApplyPropertyFromPageAndPrintView(object arg)
        {
            return _documentViewModel.CanExecuteCommandWithFlags(CommandTypeFlags.CanExecuteInPrintPreview);
        }

        public void SubscribeToPropertyUpdate(IPropertyUpdate obj)
        {
            // Duplicates are not checked, so an object subscribed twice is updated twice, and
            // Remove drops only one occurrence.
            objectsToUpdate.Add(obj);
        }

        public void UnsubscribeToPropertyUpdate(IPropertyUpdate obj)
        {
            objectsToUpdate.Remove(obj);
        }

        public void UpdateProperties()
        {
            // Enumerates a snapshot, so a subscriber that subscribes or unsubscribes during its
            // Update does not change the list being iterated, which would throw.
            var objectsToUpdateCopy = objectsToUpdate.ToList();
            foreach (var obj in objectsToUpdateCopy)
            {
                // The update must be after the selection change
                obj.Update();
            }
        }

        public WordDocumentViewModel DocumentViewModel => _documentViewModel;
    }
}
