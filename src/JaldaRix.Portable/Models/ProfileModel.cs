/*
 * Keeps progress notes in an observable collection, created empty in the constructor so the
 * ListProgressNote property has a list before anything is assigned; assigning a new collection
 * goes through SetProperty.
 */
using JaldaRix.NetFramework.Utils;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;

namespace JaldaRix.Portable.Models
{
    public class ProfileModel : ObservableObject
    {
        ObservableCollection<Core.Model.ProgressNote> _list;
        public ProfileModel()
        {
            ListProgressNote = new ObservableCollection<Core.Model.ProgressNote>();
        }
        [DataMember]
        public ObservableCollection<Core.Model.ProgressNote> ListProgressNote
        {
            get
            {
                return _list;
            }
            set
            {
                SetProperty(ref _list, value);
            }
        }
    }
}
