/*
 * Builds a KHealthMain payload from a JrModel and posts it as JSON over HTTP. PostKHealthData
 * drives the path: ConvertJrToDto fills and validates the payload through DtoCreator and, in test
 * mode, masks personal fields. PostDataAsync then attaches headers from the stored token and reads
 * the reply as an APIResult. Callers get the outcome through the callbacks as well as the return
 * value or a thrown exception.
 */
using CommonLib.Networks;
using wellaRia.Exceptions;
using wellaRia.Models;
using wellaRia.Repositories;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Threading;
using System.Threading.Tasks;

namespace wellaRia.Services
{
    class ApiService
    {
        private readonly KHTokenRepository _tokenRepository = new KHTokenRepository();

        private async Task<KHToken> GetToken(string json)
        {
            return await _tokenRepository.GetTokenAsync();
        }
        /// <summary>
        /// A token is fetched on every call, and its access token becomes the whole Authorization
        /// value with no scheme prefix added here.
        /// </summary>
        private async Task<Dictionary<string, string>> GetHeadersWithToken()
        {
            var token = await GetToken(string.Empty);
            return new Dictionary<string, string>{
                {"X-API-TXID", token.XApiTxID },
                {"Authorization", token.AccessToken}
            };
        }
        private void MaskingData(KHealthMain hhMain)
        {
            // Masking applies only when Program.IsTest is true.
            if (Program.IsTest == false) return;

            // Patient must be non-null; null address text and telecom values are masked as empty
            // strings.
            var pat = hhMain.Patient;
            pat.Suname = CommonLib.Utils.StringUtils.ReplaceMiddleCharsToStars(pat.Suname);
            if (pat.Address != null)
                pat.Address.Text = CommonLib.Utils.StringUtils.ReplaceMiddleCharsToStars(pat.Address?.Text ?? "");
            pat.Telecom?.ForEach(tel => tel.Value = CommonLib.Utils.StringUtils.ReplaceMiddleCharsToStars(tel?.Value ?? ""));

            var author = hhMain.Author;
            if (author == null) return;
            author.DoctorName = CommonLib.Utils.StringUtils.ReplaceMiddleCharsToStars(author?.DoctorName ?? "");
            author.Meonheo = CommonLib.Utils.StringUtils.ReplaceMiddleCharsToStars(author?.Meonheo ?? "");
        }

        /// <summary>
        /// Unlike MaskingData, this clears fields outright in any mode, and Organization, Patient
        /// and Author must all be non-null.
        /// </summary>
        public void MaskingHardData(KHealthMain hhMain)
        {
            hhMain.Organization.Sangho = null;
            hhMain.Organization.Address = null;
            hhMain.Organization.Telecoms = null;
            hhMain.Patient.Address = null;
            hhMain.Patient.Telecom = null;
            hhMain.Patient.Jumin = null;
            hhMain.Patient.Suname = null;
            hhMain.Author.DoctorName = null;
            hhMain.Author.Meonheo = null;
        }

        public async Task<APIResult> PostDataAsync(KHealthMain khMain, CancellationToken cancellationToken = default(CancellationToken))
        {
            var json = JsonConvert.SerializeObject(khMain);
            var headers = await GetHeadersWithToken();
            var result = await RestfulAPI.Post(Program.SendURL, json, headers, cancellationToken);
            return JsonConvert.DeserializeObject<APIResult>(result);
        }
        /// <summary>
        /// A call with only the payload binds here, since C# prefers the overload needing no
        /// default arguments; it sends no headers and discards the reply.
        /// </summary>
        public async Task PostDataAsync(KHealthMain khMain)
        {
            var json = JsonConvert.SerializeObject(khMain);
            await RestfulAPI.Post(Properties.Settings.Default.KHEALTH_URL, json, null, default(CancellationToken));
        }

        public async Task<KHealthMain> ConvertJrToDto(JrModel jr, bool checkValidate = true)
        {
            var mainCreator = new DtoCreator(jr);
            // The creator fills KHealthMain here, so this must finish before the model is read or
            // masked.
            await mainCreator.SetKHealthMainModel(checkValidate);

            MaskingData(mainCreator.KHealthMain);

            return mainCreator.KHealthMain;
        }

        public async Task<APIResult> PostKHealthData(JrModel jr, 
            Action<APIResult, KHealthMain> onSuccess,
            Action<string> onFail = null,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            KHealthMain dto = null;
            try
            {
                dto = await ConvertJrToDto(jr, true);
                var result = await PostDataAsync(dto, cancellationToken);

                // An exception thrown by onSuccess is still inside the try, so it reaches the
                // catch blocks and onFail.
                onSuccess?.Invoke(result, dto);

                return result;
            }
            catch (ValidationException ve)
            {
                onFail?.Invoke(ve.Message);
                throw;
            }
            catch (KHealthException khEx)
            {
                onFail?.Invoke(khEx.Message);
                throw;
            }
            catch (OperationCanceledException)
            {
                // This also catches TaskCanceledException, and reports a fixed message instead of
                // the exception text.
                onFail?.Invoke("작업 취소");
                throw;
            }
            catch (Exception ex)
            {
                onFail?.Invoke(ex.Message);
                // Other failures are rethrown as a KHealthException carrying the type name, jr's
                // Ymd and Chart, and the payload JSON.
                throw new KHealthException($"ApiError-{ex.GetType()}", ex.Message, jr.Ymd, jr.Chart, dto.ToJson());
            }
        }
    }
}
