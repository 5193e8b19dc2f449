/*
 * Holds runtime settings built from configuration strings. The constructor builds a
 * ConnectionInfo, which reads the ini values right away. The setters turn single-letter flags into
 * an encryption mode and a lab-version switch. SetNewLab checks the connection on the static
 * Program.Setup, not on this instance, so Program.Setup must be assigned before it is called.
 */
using System.Collections.Generic;
using CommonLib.Extensions;

namespace wellaRia.Models
{
    public class ClickSetup
    {
        public ClickSetup()
        {
            this.ConnectionInfo = new ConnectionInfo();
        }

        public bool IsNewLab { get; private set; }

        /// <summary>
        /// 상병코드 부운리 체크로직 사용여부
        /// </summary>
        public bool UseSkBunri { get; set; }

        public EncryptType EncType { get; private set; }

        public ConnectionInfo ConnectionInfo { get; private set; }

        public Dictionary<string, SaupSetup> SaupSetup { get; private set; }

        internal void SetUseSkBunri(bool use)
        {
            this.UseSkBunri = use;
        }

        /// <summary>
        /// The flag is case-insensitive: "y" gives Sql and "h" gives Hira. Null, empty or any other
        /// value gives None.
        /// </summary>
        public void SetEncType(string value)
        {
            switch (value?.ToUpper())
            {
                case "Y":
                    this.EncType = EncryptType.Sql;
                    break;
                case "H":
                    this.EncType = EncryptType.Hira;
                    break;
                default:
                    this.EncType = EncryptType.None;
                    break;
            }
        }

        /// <summary>
        /// Outside MariaDB, only the first character counts, without regard to case. So "yes" gives
        /// true, while "N", "" and null give false.
        /// </summary>
        public void SetNewLab(string value)
        {
            if (Program.Setup.ConnectionInfo.IsMariaDB)
            {
                this.IsNewLab = true;  // 누락수검 고도화 => 2023년 1월 1일부터 신버전 이여야 함
            }
            else
            {
                this.IsNewLab = value?.Left(1).ToUpper() == "Y";
            }
        }

        public void SetSaupSetup(Dictionary<string, SaupSetup> dict)
        {
            this.SaupSetup = dict;
        }
    }
}
