/*
 * User control that shows and edits an SDSList star-delta value with one toggle button and one
 * checkbox. Setting Sds, clicking the button and checking the box all go through setupControls,
 * which stores the value and sets both controls to match. The button's FlatStyle doubles as its
 * state: Flat means Star, Standard means Delta or Starter.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using MotProtect.Model;
using MotProtect.Properties;

namespace MotProtect.Ui
{
    /// <summary>
    /// Контрол для работы с звезда-дельта
    /// </summary>
    public partial class SdsView : UserControl
    {
        private SDSList _sds;

        public SdsView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Звезда - дельта
        /// </summary>
        [Bindable(true)]
        public SDSList Sds
        {
            get
            {
                return _sds;
            }
            set
            {
                setupControls(value);
            }
        }

        /// <summary>
        /// Установка контролов
        /// </summary>
        /// <param name="value"></param>
        private void setupControls(SDSList value)
        {
            // A value other than Delta, Star or Starter is stored but leaves both controls
            // unchanged.
            _sds = value;

            // Delta: button released, checkbox cleared.
            if (value == SDSList.Delta)
            {
                setBtnState(false);
                chbStar.Checked = false;
            }
            
            if (value == SDSList.Star)
            {
                setBtnState(true);
                chbStar.Checked = false;
            }
            
            if (value == SDSList.Starter)
            {
                setBtnState(false);
                // Setting Checked raises CheckedChanged, which calls setupControls(Starter) again;
                // on that second pass Checked is already true, so no further event fires.
                chbStar.Checked = true;
            }
        }

        /// <summary>
        /// Отображение состояния звезда - дельта на кнопке
        /// </summary>
        /// <param name="pressed">Звезда - true, дельта - false</param>
        private void setBtnState(bool pressed)
        {
            if (pressed)
            {
                btnStarDelta.FlatStyle = FlatStyle.Flat;
                btnStarDelta.Text = "U";
            }
            else
            {
                btnStarDelta.FlatStyle = FlatStyle.Standard;
                btnStarDelta.Text = "D";
            }
        }

        #region Event Handlers

        private void btnStarDelta_Click(object sender, EventArgs e)
        {
            // Toggles by reading the button style, so Starter (Standard) moves to Star, and the
            // Star setup also clears the checkbox.
            if (btnStarDelta.FlatStyle == FlatStyle.Standard)
            {
                setupControls(SDSList.Star);
            }
            else
            {
                setupControls(SDSList.Delta);
            }
        }

        private void chbStar_CheckedChanged(object sender, EventArgs e)
        {
            // Clearing the box also raises this event but does nothing, so unchecking it by hand
            // leaves Sds at Starter until the button is clicked.
            if (chbStar.Checked)
            {
                setupControls(SDSList.Starter);
            }
        }

        #endregion
    }
}
