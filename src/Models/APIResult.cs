using System;

namespace wellaRia.Models
{
    /// <summary>
    /// A null instance stands for a failed send in KHealthDtlRepository.
    /// </summary>
    public class APIResult
    {
        /// <summary>
        /// 결과메시지
        /// </summary>
        public string Message { get; set; }
        /// <summary>
        /// 타임스탬프
        /// </summary>
        public DateTime TimeStamp { get; set; }
    }
}
