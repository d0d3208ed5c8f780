/*
 * Modal text prompt: GetInput returns the typed text on OK, or null on Cancel or close, and
 * disposes the form either way.
 */
using System.Windows.Forms;

namespace MotProtect.Ui
{
    public partial class InputForm : Form
    {
        public InputForm()
        {
            InitializeComponent();
        }

        public static string GetInput()
        {
            using (InputForm inputForm = new InputForm())
            {
                if (inputForm.ShowDialog() == DialogResult.OK)
                {
                    return inputForm.textInput.Text;
                }
                else
                {
                    return null;
                }
            }
        }
    }
}
