namespace wellaRia.Models
{
    public enum EncryptType
    {
        /// <summary>
        /// Default, with no encryption applied.
        /// </summary>
        None,   // 암호화 않함
        Hira,   // 심평원방식
        Sql,    // SQL 방식
    }

    public enum ProgressType
    {
        기본데이터,
        /// <summary>
        /// Used when resending records that are still waiting to complete.
        /// </summary>
        검사미완료,
    }
}
