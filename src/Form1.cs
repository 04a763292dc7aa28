/*
 * Shows a one-label message window whose controls come from its designer part.
 */
using System;
using System.Windows.Forms;

namespace WindowsGame1
{
    public partial class Form1 : Form
    {
        public Form1()
        {
            InitializeComponent();
        }
    }
}
