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
