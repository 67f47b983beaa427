// Stands in for the app's XAML page, which does not run on Linux: a console bound to MainViewModel.
using System;
using TextEditor.ViewModels;

public static class Program
{
    public static void Main()
    {
        var viewModel = new MainViewModel();
        // As a binding does, each change reads the value back under the raised name.
        viewModel.PropertyChanged += (sender, e) =>
        {
            var value = typeof(MainViewModel).GetProperty(e.PropertyName).GetValue(viewModel);
            Console.WriteLine(e.PropertyName + ": " + value);
        };
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (line == "open")
            {
                viewModel.OpenFileCommand.Execute(null);
            }
            else if (line == "save")
            {
                viewModel.SaveFileCommand.Execute(null);
            }
            else
            {
                viewModel.Text += line + "\n";
            }
        }
    }
}
