/*
 * Holds the text, file name and character count that an editor view binds to, and raises change
 * notifications when they change. Two lazily created commands run the open and save flows. Both
 * flows use one shared table of file types, shown as named choices when saving and as a flat list
 * of extensions when opening. A successful open replaces Text and FileName; a successful save
 * writes Text and updates FileName.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using Windows.Foundation.Metadata;
using Windows.Storage;
using Windows.Storage.Pickers;
using Windows.Storage.Provider;

namespace TextEditor.ViewModels
{
    public class MainViewModel : INotifyPropertyChanged
    {
        private string _fileName;

        private string _text = "";
        private DelegateCommand _openFileCommand;

        private DelegateCommand _saveFileCommand;

        /// <summary>
        /// Maps a display name to its extensions; filled once in the constructor and read by both
        /// the save and open flows.
        /// </summary>
        Dictionary<string, IList<string>> FileTypeList;

        public MainViewModel()
        {
            FileTypeList = new Dictionary<string, IList<string>>();

            FileTypeList.Add("Text Document", new List<string> { ".txt", ".text" });
            FileTypeList.Add("HTML Document", new List<string> { ".htm", ".html" });
        }

        public string FileName
        {
            get { return _fileName; }
            set
            {
                // Raises no event when the value is unchanged.
                if (_fileName != value)
                {
                    _fileName = value;
                    OnPropertyChanged(() => FileName);
                }
            }
        }


        public string Text
        {
            get { return _text; }
            set
            {
                if (_text != value)
                {
                    _text = value;
                    OnPropertyChanged(() => Text);
                    // CharacterCount is computed from Text, so it needs its own notification each
                    // time Text changes.
                    OnPropertyChanged(() => CharacterCount);
                }
            }
        }

        public int CharacterCount
        {
            // Text starts as an empty string, so the count is 0 before any file is opened.
            get { return Text.Length; }
        }

        private async void SaveFile()
        {
            var picker = new FileSavePicker();

            foreach (string key in FileTypeList.Keys)
            {
                picker.FileTypeChoices.Add(key, FileTypeList[key]);
            }

            // Returns null when the user cancels, in which case nothing is written and FileName
            // keeps its value.
            var file = await picker.PickSaveFileAsync();

            if (file != null)
            {
                var folder = await file.GetParentAsync();

                var provider = folder?.Provider;
                // Defers updates before the write and completes them afterwards, so the file's
                // owner sees the finished content.
                CachedFileManager.DeferUpdates(file);
                await FileIO.WriteTextAsync(file, Text);
                FileUpdateStatus status = await CachedFileManager.CompleteUpdatesAsync(file);

                FileName = file.Name;
            }
        }

        private async void OpenFile()
        {
            // Runs the open flow only when the running platform has the picker type and its
            // method; otherwise the command does nothing.
            if (ApiInformation.IsTypePresent("Windows.Storage.Pickers.FileOpenPicker"))
            {
                if (ApiInformation.IsMethodPresent("Windows.Storage.Pickers.FileOpenPicker",
                    "PickSingleFileAsync"))
                {
                    var picker = new FileOpenPicker();
                    foreach (string key in FileTypeList.Keys)
                    {
                        foreach (string extension in FileTypeList[key])
                        {
                            // Collects every extension into one filter, giving .txt, .text, .htm
                            // and .html.
                            picker.FileTypeFilter.Add(extension);
                        }
                    }

                    var file = await picker.PickSingleFileAsync();

                    if (file != null)
                    {
                        Text = await FileIO.ReadTextAsync(file);
                        FileName = file.Name;
                    }
                }
            }
        }

        public DelegateCommand OpenFileCommand
        {
            // Created on first access and reused afterwards.
            get { return _openFileCommand ?? (_openFileCommand = new DelegateCommand(OpenFile)); }
        }

        public DelegateCommand SaveFileCommand
        {
            get { return _saveFileCommand ?? (_saveFileCommand = new DelegateCommand(SaveFile)); }
        }


        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        protected void OnPropertyChanged<T>(Expression<Func<T>> expression)
        {
            // Reads the member name from the lambda, so () => Text yields "Text"; the cast needs a
            // plain member access.
            OnPropertyChanged(((MemberExpression)expression.Body).Member.Name);
        }
    }
}
