/*
 * A dialog that asks for the password of one saup. Both buttons set DialogResult, so when the
 * dialog is shown with ShowDialog either button closes it and returns OK or Cancel. Enter and Esc
 * press them through AcceptButton and CancelButton. The caller reads Password afterwards.
 */
using System.Drawing;
using System.Windows.Forms;

namespace wellaRia.Views
{
    /// <summary>
    /// Asks for the password of one saup's account.
    /// </summary>
    public class TokenInput : Form, ITokenInput
    {
        private readonly TextBox txtPassword = new TextBox { Location = new Point(12, 40), Width = 200, UseSystemPasswordChar = true };

        public TokenInput(string saup)
        {
            Saup = saup;
            Text = "인증 비밀번호";
            ClientSize = new Size(224, 110);
            FormBorderStyle = FormBorderStyle.FixedDialog;

            var btnOk = new Button { Text = "확인", Location = new Point(56, 74), DialogResult = DialogResult.OK };
            var btnCancel = new Button { Text = "취소", Location = new Point(137, 74), DialogResult = DialogResult.Cancel };
            Controls.AddRange(new Control[] { new Label { Text = $"사업장: {saup}", Location = new Point(12, 14), Width = 200 }, txtPassword, btnOk, btnCancel });
            AcceptButton = btnOk;
            CancelButton = btnCancel;
        }

        /// <summary>
        /// Set once in the constructor and also shown in the label.
        /// </summary>
        public string Saup { get; }

        public string Password
        {
            get => txtPassword.Text;
            set => txtPassword.Text = value;
        }
    }
}
