using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using MotProtect.Model;

namespace MotProtect.Ui
{
    /// <summary>
    /// Текстбокс подсвечивщий красным, га  если изсенено его значение по отношению к исходному.
    /// </summary>
    public partial class RedTextBox : TextBox, IStoreInitValue
    {
        /// <summary>
        /// Initial value the current text is compared with; it changes only while WriteInit is
        /// true.
        /// </summary>
        private string _text;

        public RedTextBox()
        {
            InitializeComponent();
        }

        #region Overridden Members

        /// <summary>
        /// Ключевое отличие - обработка Text.
        /// </summary>
        public override string Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                base.Text = value;

                /* Сравниваем новое значение со старым если это не
                 * запись в инициализации */
                if (WriteInit)
                {
                    // While WriteInit is set, the assigned text becomes the new reference value,
                    // so the box is not highlighted red.
                    _text = value;
                }

                // Runs even on an initializing write so a previously red box returns to the
                // default colour.
                checkInit();
            }
        }

        protected override void OnTextChanged(EventArgs e)
        {
            // Runs before base.OnTextChanged so handlers of TextChanged already see the updated
            // colour.
            checkInit();
            base.OnTextChanged(e);
        }

        #endregion  Overriden Members

        private void checkInit()
        {
            // Any difference from the stored value, including null versus empty text, turns the
            // text red.
            if (Text != _text)
            {
                ForeColor = Color.Red;
            }
            else
            {
                ForeColor = SystemColors.WindowText;
            }
        }


        #region IStoreInitValue Members

        /// <summary>
        /// Запись в инициализации.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool WriteInit
        {
            get;
            set;
        }

        #endregion
    }
}
