using System.ComponentModel.DataAnnotations;
using System.Threading.Tasks;
using wellaRia.Models;
using wellaRia.Repositories;

namespace wellaRia.Services
{
    /// <summary>
    /// Builds one visit's record through KHMainRepository's KHealthMainCreator.
    /// </summary>
    public class DtoCreator
    {
        private readonly JrModel jr;

        public DtoCreator(JrModel jr)
        {
            this.jr = jr;
        }

        public KHealthMain KHealthMain { get; private set; }

        /// <summary>
        /// With checkValidate, a section that fails throws a ValidationException with the message
        /// its check reported.
        /// </summary>
        public async Task SetKHealthMainModel(bool checkValidate)
        {
            string validationMessage = null;
            var creator = new KHMainRepository.KHealthMainCreator(new KHMainRepository(jr.Ymd), jr, v => { validationMessage = v.Message; });
            var isValid = await creator.SetKHealthMainModel();
            KHealthMain = creator.KHealthMain;

            if (checkValidate && !isValid)
            {
                throw new ValidationException(validationMessage);
            }
        }
    }
}
