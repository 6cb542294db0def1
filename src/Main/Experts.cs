// The program's expert advisor store: files <StartupPath>/Experts/<name>.ea (line 1 buy script, line 2 sell script).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using M4;

public sealed class ExpertLoadException : Exception
{
    public ExpertLoadException(string message) : base(message)
    {
    }
}

/// <summary>
/// Reads and writes the ".ea" files in the Experts folder under the program's start-up path.
/// </summary>
public sealed class ExpertAdvisorLoader
{
    public static string Folder
    {
        get { return Path.Combine(Application.StartupPath, "Experts"); }
    }

    public static string FileOf(string name)
    {
        return Path.Combine(Folder, name + ".ea");
    }

    /// <summary>
    /// A missing folder gives an empty list. A file with fewer than two lines throws and ends the
    /// whole load, and lines after the second are ignored. Each advisor's name is its file name
    /// without the extension.
    /// </summary>
    public List<ExpertAdvisor> LoadAll()
    {
        List<ExpertAdvisor> list = new List<ExpertAdvisor>();
        if (!Directory.Exists(Folder))
            return list;
        foreach (string file in Directory.GetFiles(Folder, "*.ea"))
        {
            string[] lines = File.ReadAllLines(file);
            if (lines.Length < 2)
                throw new ExpertLoadException("The expert advisor file " + file + " needs a buy script line and a sell script line.");
            list.Add(new ExpertAdvisor(Path.GetFileNameWithoutExtension(file), lines[0], lines[1]));
        }
        return list;
    }

    /// <summary>
    /// Creates the folder when needed and overwrites any file with the same name. The advisor's
    /// name becomes the file name as it is.
    /// </summary>
    public static void Save(ExpertAdvisor advisor)
    {
        Directory.CreateDirectory(Folder);
        File.WriteAllLines(FileOf(advisor.Name), new[] { advisor.BuyScript, advisor.SellScript });
    }
}

/// <summary>
/// Lists advisors by name. Deleting one removes its file and its list entry at once, after the user
/// confirms with OK.
/// </summary>
public sealed class ExpertAdvisorListDialog : Form
{
    private readonly ListBox list = new ListBox { Dock = DockStyle.Fill };

    public ExpertAdvisorListDialog(List<ExpertAdvisor> advisors)
    {
        Text = "Expert advisors";
        StartPosition = FormStartPosition.CenterParent;
        ClientSize = new Size(300, 260);
        if (advisors != null)
            foreach (ExpertAdvisor advisor in advisors)
                list.Items.Add(advisor.Name);
        Button delete = new Button { Text = "Delete", Dock = DockStyle.Bottom };
        delete.Click += delegate
        {
            string name = (string)list.SelectedItem;
            if (name != null && MessageBox.Show("Delete the expert advisor " + name + "?", Text, MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
            {
                File.Delete(ExpertAdvisorLoader.FileOf(name));
                list.Items.Remove(name);
            }
        };
        // The DialogResult on Close ends the modal dialog, and CancelButton makes Esc do the same.
        Button close = new Button { Text = "Close", Dock = DockStyle.Bottom, DialogResult = DialogResult.OK };
        Controls.AddRange(new Control[] { list, delete, close });
        CancelButton = close;
    }
}
