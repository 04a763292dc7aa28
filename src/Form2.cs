/*
 * Shows a one-label victory window whose controls come from its designer part.
 */
using System;
using System.Windows.Forms;

namespace WindowsGame1
{
    public partial class Form2 : Form
    {
        public Form2()
        {
            InitializeComponent();
        }
    }
}
