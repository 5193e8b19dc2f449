/*
 * Declares a saup and password input, plus a delegate that takes one list model.
 */
using wellaRia.Models;
using wellaRia.Services;

namespace wellaRia.Views
{
    public interface ITokenInput
    {
        string Saup { get; }
        string Password { get; set; }
    }

    public delegate void KlDelegate(KHealthLstModel kl);
}
