using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace zenlelix
{
    /// <summary>
    /// Empty management window: it only sets its size and title, so any controls for it must be
    /// created in InitializeComponent.
    /// </summary>
    public class databasemanagement : Form
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        public databasemanagement()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components is only created in InitializeComponent, so the null check keeps Dispose
            // from throwing if construction stopped before that.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(800, 450);
            Text = "databasemanagement";
        }
        #endregion

    }

}
