using wellaRia.Exceptions;
using wellaRia.Models;
using System.ComponentModel.DataAnnotations;

namespace wellaRia.Validations
{
    /// <summary>
    /// Callback that receives a validation object to check or fill.
    /// </summary>
    public delegate void ValidationDelegate(DataValidation validation);
}

namespace wellaRia.Validations
{
    /// <summary>
    /// The message of a failed check on one section of the record.
    /// </summary>
    public class DataValidation
    {
        public DataValidation(string message)
        {
            Message = message;
        }

        public string Message { get; }
    }
}
