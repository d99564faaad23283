/*
 * Lists the manifest's release notes: each note is copied into an observable collection, which
 * becomes the items control's source.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Controls;

namespace AutoUpdater.UI
{
    /// <summary>
    /// Interaction logic for ReleaseNotes.xaml
    /// </summary>
    public partial class ReleaseNotes : UserControl
    {
        private ObservableCollection<string> releaseNotesCollection = new ObservableCollection<string>();

        public ReleaseNotes(List<string> relNotes)
        {
            InitializeComponent();
            initializeReleaseNotes(relNotes);
        }

        private void initializeReleaseNotes(List<string> relNotes)
        {
            // relNotes must not be null; a manifest without releaseNotes makes this loop throw
            // while UpdateFound is being constructed.
            foreach (var note in relNotes)
            {
                releaseNotesCollection.Add(note);
            }
            RelNotesItemControl.ItemsSource = releaseNotesCollection;
        }

        public ObservableCollection<string> ReleaseNotesCollection
        {
            get { return releaseNotesCollection; }
            set { releaseNotesCollection = value; }
        }
    }
}
