/*
 * Tests MainViewModel through its commands. The console pickers are answered by swapping standard
 * input, and every PropertyChanged name is recorded in order. xUnit builds a fresh instance for
 * each test, so each test gets its own view model, change list and temporary folder. Dispose
 * deletes that folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using TextEditor.ViewModels;
using Xunit;

namespace TextEditor.Tests
{
    // One class, so that the tests never share the console at once.
    public class MainViewModelTests : IDisposable
    {
        private readonly string _folder = Directory.CreateTempSubdirectory().FullName;
        private readonly MainViewModel _viewModel = new MainViewModel();
        private readonly List<string> _changes = new List<string>();

        public MainViewModelTests()
        {
            // Keeps the raised names in order, so the tests can check both the sequence and the
            // count of notifications.
            _viewModel.PropertyChanged += (sender, e) => _changes.Add(e.PropertyName);
        }

        public void Dispose()
        {
            Directory.Delete(_folder, true);
        }

        // The pickers read their answer from standard input.
        private static void Answer(string line)
        {
            // The newline lets ReadLine return the line. Answer("") makes ReadLine return an empty
            // string, which the dialog treats as cancel.
            Console.SetIn(new StringReader(line + "\n"));
        }

        [Fact]
        public void OpenShowsThePickedFileAndCancelKeepsIt()
        {
            string path = Path.Combine(_folder, "page.html");
            File.WriteAllText(path, "one\ntwo");
            Answer(path);
            _viewModel.OpenFileCommand.Execute(null);
            Assert.Equal("one\ntwo", _viewModel.Text);
            // "one\ntwo" is three letters, a newline and three letters, so 7.
            Assert.Equal(7, _viewModel.CharacterCount);
            Assert.Equal("page.html", _viewModel.FileName);
            Assert.Equal(new[] { "Text", "CharacterCount", "FileName" }, _changes);

            Answer("");
            _viewModel.OpenFileCommand.Execute(null);
            Assert.Equal("one\ntwo", _viewModel.Text);
            Assert.Equal("page.html", _viewModel.FileName);
            // Still 3, so a cancelled open must raise no notification at all.
            Assert.Equal(3, _changes.Count);
        }

        [Fact]
        public void SaveWritesThePickedFileAndCancelWritesNothing()
        {
            _viewModel.Text = "hello";
            Answer(Path.Combine(_folder, "notes.txt"));
            _viewModel.SaveFileCommand.Execute(null);
            Assert.Equal("hello", File.ReadAllText(Path.Combine(_folder, "notes.txt")));
            Assert.Equal("notes.txt", _viewModel.FileName);

            _viewModel.Text = "changed";
            Answer("");
            _viewModel.SaveFileCommand.Execute(null);
            Assert.Equal("hello", File.ReadAllText(Path.Combine(_folder, "notes.txt")));
            // Only notes.txt remains, so the cancelled save created no file under any name.
            Assert.Single(Directory.GetFiles(_folder));
            Assert.Equal("notes.txt", _viewModel.FileName);
        }

        [Fact]
        public void EditRaisesTextAndCountOncePerRealChange()
        {
            _viewModel.Text = "abc";
            Assert.Equal(3, _viewModel.CharacterCount);
            Assert.Equal(new[] { "Text", "CharacterCount" }, _changes);

            _viewModel.Text = "abc";
            // Assigning the same text again must raise nothing, so the count stays at 2.
            Assert.Equal(2, _changes.Count);
        }
    }
}
