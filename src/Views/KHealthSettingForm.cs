/*
 * A settings dialog for the send days, the daily running time and the account id and password. The
 * constructor passes this form to a new KHealthSettingController and calls its Load at once. Load
 * therefore needs the controller field, which only SetController assigns, to be set by then. Save
 * closes the dialog only when the controller's Save returns true.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using wellaRia.Controllers;

namespace wellaRia.Views
{
    /// <summary>
    /// Send days, running time and the token account, loaded and saved through
    /// KHealthSettingController.
    /// </summary>
    public class KHealthSettingForm : Form, IKHealthSetting
    {
        /// <summary>
        /// Minimum stays at the default 0. NumericUpDown throws ArgumentOutOfRangeException when
        /// SendDays is set outside 0–365.
        /// </summary>
        private readonly NumericUpDown numSendDays = new NumericUpDown { Location = new Point(100, 12), Width = 120, Maximum = 365 };
        /// <summary>
        /// Only hours and minutes are shown and edited, but Value still carries a full DateTime,
        /// which RunningTime returns unchanged.
        /// </summary>
        private readonly DateTimePicker dtpRunningTime = new DateTimePicker { Location = new Point(100, 42), Width = 120, Format = DateTimePickerFormat.Custom, CustomFormat = "HH:mm", ShowUpDown = true };
        private readonly TextBox txtId = new TextBox { Location = new Point(100, 72), Width = 120 };
        private readonly TextBox txtPw = new TextBox { Location = new Point(100, 102), Width = 120, UseSystemPasswordChar = true };

        private KHealthSettingController controller;

        public KHealthSettingForm()
        {
            Text = "설정";
            ClientSize = new Size(240, 172);
            FormBorderStyle = FormBorderStyle.FixedDialog;

            var btnSave = new Button { Text = "저장", Location = new Point(145, 136) };
            btnSave.Click += (s, e) => Save();
            Controls.AddRange(new Control[]
            {
                new Label { Text = "전송일수", Location = new Point(12, 14), Width = 85 }, numSendDays,
                new Label { Text = "실행시간", Location = new Point(12, 44), Width = 85 }, dtpRunningTime,
                new Label { Text = "아이디", Location = new Point(12, 74), Width = 85 }, txtId,
                new Label { Text = "비밀번호", Location = new Point(12, 104), Width = 85 }, txtPw,
                btnSave,
            });

            new KHealthSettingController(this);
            // Would throw NullReferenceException if the controller had not passed itself to
            // SetController during its construction.
            controller.Load();
        }

        public int SendDays
        {
            // Value is a decimal, and with no decimal places set it holds whole numbers, so the
            // cast loses nothing.
            get => (int)numSendDays.Value;
            set => numSendDays.Value = value;
        }

        public DateTime RunningTime
        {
            get => dtpRunningTime.Value;
            set => dtpRunningTime.Value = value;
        }

        public string Id
        {
            get => txtId.Text;
            set => txtId.Text = value;
        }

        public string Pw
        {
            get => txtPw.Text;
            set => txtPw.Text = value;
        }

        public void SetController(KHealthSettingController controller)
        {
            this.controller = controller;
        }

        public void Save()
        {
            // When Save returns false the dialog stays open, keeping what the user entered.
            if (controller.Save())
            {
                Close();
            }
        }
    }
}
