/*
 * Builds a TokenInput for the given saup and returns it as ITokenInput.
 */
using wellaRia.Views;

namespace wellaRia.Models.Factories
{
    public class TokenInputFactory
    {
        public static ITokenInput Create(string saup)
        {
          return  new TokenInput(saup);
        }
    }
}
