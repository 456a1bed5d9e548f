using System.Collections.ObjectModel;

namespace Telegreeting.Model
{
    /// <summary>
    /// A voice and the extensions it is meant for
    /// </summary>
    public class FringVoice
    {
        public ObservableCollection<Extension> ExtensionList { get; set; } = new ObservableCollection<Extension>();
    }
}
