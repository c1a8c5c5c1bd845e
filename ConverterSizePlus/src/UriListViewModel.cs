/*
 * Holds a list of URIs read from a text file, one per line, and raises PropertyChanged for bound
 * views when the path changes. To use it, set Path and then call Load. Load empties Uris first,
 * then adds each non-blank line with its surrounding whitespace trimmed. If the file cannot be
 * read, Load shows the exception in a message box instead of throwing, and the list stays empty.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Windows;

namespace UriListViewModel
{
    /// <summary>
    /// ファイル（Path）に一行ずつ書かれた URI の一覧を持つビューモデルの基底クラス
    /// </summary>
    public class UriListViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        private string _path;

        /// <summary>
        /// 読み込むファイルのパス
        /// </summary>
        public string Path
        {
            get { return _path; }
            set
            {
                // Setting the same value again returns early, so no PropertyChanged event is
                // raised for it.
                if (_path == value)
                    return;
                _path = value;
                RaisePropertyChanged("Path");
            }
        }

        /// <summary>
        /// 読み込んだ URI の一覧
        /// </summary>
        public ObservableCollection<string> Uris { get; } = new ObservableCollection<string>();

        protected void RaisePropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Path のファイルを読み、空行を除いた各行を一覧に入れる。読めない時はエラーを表示する
        /// </summary>
        public void Load()
        {
            Uris.Clear();
            try
            {
                // ReadAllLines reads the whole file before the loop starts, so an unreadable file
                // fails before any line is added.
                foreach (string line in File.ReadAllLines(Path))
                {
                    if (line.Trim() != "")
                        Uris.Add(line.Trim());
                }
            }
            catch (Exception e)
            {
                ErrorDialog(e);
            }
        }

        protected void ErrorDialog(Exception e)
        {
            // The exception's type name, such as FileNotFoundException, becomes the caption, and
            // its message becomes the text.
            MessageBox.Show(e.Message, e.GetType().Name, MessageBoxButton.OK, MessageBoxImage.Error);
        }
    }
}
