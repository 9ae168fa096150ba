using System;
using System.Windows.Forms;

namespace zenlelix
{
    /// <summary>
    /// Opens one screen: zenlelix.exe screen [databasename] [branch] [staff]. The values after the
    /// screen name are those that the main window hands each screen, where it has those boxes.
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.Run(Create(args));
        }

        public static Form Create(string[] args)
        {
            var form = (Form)Activator.CreateInstance(typeof(Program).Assembly.GetType("zenlelix." + args[0], true));
            string[] boxes = { "lbldatabasename", "lblbranch", "lblstaff" };
            for (int i = 1; i < args.Length && i <= boxes.Length; i++)
            {
                foreach (Control box in form.Controls.Find(boxes[i - 1], true))
                {
                    box.Text = args[i];
                }
            }
            return form;
        }
    }
}
