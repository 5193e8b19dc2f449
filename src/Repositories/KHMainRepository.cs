/*
 * Builds and sends per-visit health records for one date. For each record, KHealthMainCreator
 * loads organization, patient, encounter, author, conditions, medication requests and observations
 * in that order, validating each section and stopping at the first failure. GetResult serializes
 * the filled model to JSON, and PostAPI posts it and calls a success or failure callback. SendData
 * walks every saup's records for the date, skips those already in the detail store and writes
 * per-saup counts; SendWaitData resends the records returned by GetWaitModels. Program.CurrentSaup
 * is shared state and is set before each saup's or record's work.
 */
using wellaRia.Exceptions;
using wellaRia.Models;
using wellaRia.Validations;
using CommonLib.Logs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Net;
using Newtonsoft.Json;
using CommonLib.Utils;

namespace wellaRia.Repositories
{
    public class KHMainRepository : IKHMainRepository
    {
        /// <summary>
        /// Fills one KHealthMain from one JrModel; the model should be read through KHealthMain
        /// only after SetKHealthMainModel returns true.
        /// </summary>
        internal class KHealthMainCreator
        {
            private readonly JrModel jr;
            /// <summary>
            /// Receives validation failures; GetResult passes one that keeps the latest message so
            /// it can be logged.
            /// </summary>
            private readonly ValidationDelegate validation;

            /// <summary>
            /// All section repositories are created per record.
            /// </summary>
            public KHealthMainCreator(KHMainRepository hMainRepository, JrModel jr, ValidationDelegate validation)
            {
                this.jr = jr;
                this.validation = validation;

                organizationRepository = new KHOrganizationRepository();
                patientRepository = new KHPatientRepository();
                encounterRepository = new KHEncounterRepository();
                authorRepository = new KHAuthorRepository();
                conditionRepository = new KHConditionRepository();
                mediReqRepository = new KHMedicationRequestRepository();
                observationRepository = new KHObservationRepository();
            }

            #region Repositories
            private readonly KHOrganizationRepository organizationRepository;
            private readonly KHPatientRepository patientRepository;
            private readonly KHEncounterRepository encounterRepository;
            private readonly KHAuthorRepository authorRepository;
            private readonly KHConditionRepository conditionRepository;
            private readonly KHMedicationRequestRepository mediReqRepository;
            private readonly KHObservationRepository observationRepository;
            #endregion

            #region Values
            /// <summary>
            /// Built up section by section; when a step fails, later sections stay at their
            /// defaults and GetResult discards the model.
            /// </summary>
            private readonly KHealthMain kHealthMain = new KHealthMain();
            public KHealthMain KHealthMain => kHealthMain;

            /// <summary>
            /// Runs the steps off the calling thread and stops at the first false, so for example a
            /// missing patient name means encounter, author and the later sections are never
            /// loaded. A step is false either for a validation failure, reported through the
            /// callback, or for an exception, saved by SaveError.
            /// </summary>
            public async Task<bool> SetKHealthMainModel()
            {
                return await Task.Run(() =>
                {
                    if (!SetOrganization()) return false;
                    if (!SetPatient()) return false;
                    if (!SetEncounter()) return false;
                    if (!SetAuthor()) return false;
                    if (!SetConditions()) return false;
                    if (!SetMediRequests()) return false;
                    if (!SetObservations()) return false;
                    if (!SetProcedures()) return false;

                    return true;
                });
            }


            /// <summary>
            /// Stores an error row keyed by the record's date and chart, with the full exception
            /// text and the name of the step that threw.
            /// </summary>
            private void SaveError(Exception ex, string methodName)
            {
                KHealthErrRepository.Instance.Save(new KHealthErr()
                {
                    Ymd = jr.Ymd,
                    Chart = jr.Chart,
                    ErrorType = "KHMainRepository",
                    Error = ex.ToString(),
                    ErrorDtl = methodName + " - 생성 오류"
                });
            }

            /// <summary>
            /// Turns any exception in a step into a saved error and a false result, so it never
            /// escapes SetKHealthMainModel; validation failures are not exceptions and come back as
            /// the step's own false.
            /// </summary>
            private bool SetData(string methodName, Func<bool> func)
            {
                try
                {
                    return func.Invoke();
                }
                catch (Exception ex)
                {
                    SaveError(ex, methodName);
                    return false;
                }
            }

            /// <summary>
            /// Always returns false so a check can report and fail in one statement.
            /// </summary>
            private bool InvokeValidation(string message)
            {
                validation.Invoke(new DataValidation(message));
                return false;
            }

            /// <summary>
            /// Each Valid* method checks fields in order and reports only the first empty one. If a
            /// repository returned null, the property read throws and SetData saves it as an error
            /// rather than as a validation failure.
            /// </summary>
            private bool ValidOrganization()
            {
                var org = kHealthMain.Organization;

                if (string.IsNullOrEmpty(org.Yoyangkiho))
                    return InvokeValidation("organization-id 누락");
                if (string.IsNullOrEmpty(org.Sangho))
                    return InvokeValidation("organization-name 누락");

                return true;
            }

            private bool ValidPatient()
            {
                var pt = kHealthMain.Patient;
                if (string.IsNullOrEmpty(pt.Chart))
                    return InvokeValidation("patient-id 누락");

                if (string.IsNullOrEmpty(pt.Suname))
                    return InvokeValidation("patient-name 누락");

                if (string.IsNullOrEmpty(pt.Gender))
                    return InvokeValidation("patient-gender 누락");

                if (string.IsNullOrEmpty(pt.Birthday))
                    return InvokeValidation("patient-birthdate 누락");

                if (string.IsNullOrEmpty(pt.Jumin))
                    return InvokeValidation("patient-residentRegistrationNumber 누락");

                return true;
            }

            private bool ValidEncounter()
            {
                var enc = kHealthMain.Encounter;
                if (string.IsNullOrEmpty(enc.Id))
                    return InvokeValidation("encounter-id 누락");

                if (string.IsNullOrEmpty(enc.StartDate))
                    return InvokeValidation("encounter-ymd 누락");

                if (string.IsNullOrEmpty(enc.CareType))
                    return InvokeValidation("encounter-careType 누락");

                return true;
            }

            private bool ValidAuthor()
            {
                var author = kHealthMain.Author;

                if (string.IsNullOrEmpty(author.DoctorName))
                    return InvokeValidation("author-authorName 누락");

                if (string.IsNullOrEmpty(author.Meonheo))
                    return InvokeValidation("author-medicalLicenseId 누락");

                if (string.IsNullOrEmpty(author.KwamokName))
                    return InvokeValidation("author-departmentName 누락");

                if (string.IsNullOrEmpty(author.Kwamok))
                    return InvokeValidation("author-departmentCode 누락");

                return true;
            }

            private bool ValidConditions()
            {
                var conditions = kHealthMain.Conditions;
                // Conditions are required: a null or empty list fails, unlike medication requests
                // and observations below.
                if (conditions == null || conditions.Count == 0)
                    return InvokeValidation("condition 누락(count = 0)");

                foreach (var condition in conditions)
                {
                    if (string.IsNullOrEmpty(condition.Ymd))
                        return InvokeValidation("condition-date 누락");

                    if (string.IsNullOrEmpty(condition.SkCode))
                        return InvokeValidation("condition-code 누락");

                    if (string.IsNullOrEmpty(condition.SkMyung))
                        return InvokeValidation("condition-text 누락");

                }

                return true;
            }

            private bool ValidMediRequests()
            {
                var mediRequests = kHealthMain.MediRequests;
                // Having no medication requests is valid; only entries that exist are checked.
                if (mediRequests == null || mediRequests.Count == 0)
                    return true;

                // Each entry needs a date, medication code and name, and all four dosage fields;
                // the first empty one ends the check.
                foreach (var mediReq in mediRequests)
                {
                    if (string.IsNullOrEmpty(mediReq.Ymd))
                        return InvokeValidation("medicationRequest-date 누락");

                    var med = mediReq.Medication;
                    if (string.IsNullOrEmpty(med.Code))
                        return InvokeValidation("medicationRequest-medication.code 누락");

                    if (string.IsNullOrEmpty(med.Name))
                        return InvokeValidation("medicationRequest-medication.name 누락");

                    var dosage = mediReq.Dosage;
                    if (string.IsNullOrEmpty(dosage.Toyak))
                        return InvokeValidation("medicationRequest-dosage.quantityValue 누락");

                    if (string.IsNullOrEmpty(dosage.Danwi))
                        return InvokeValidation("medicationRequest-dosage.quantityUnit 누락");

                    if (string.IsNullOrEmpty(dosage.Haesu))
                        return InvokeValidation("medicationRequest-dosage.frequency 누락");

                    if (string.IsNullOrEmpty(dosage.Chongto))
                        return InvokeValidation("medicationRequest-dosage.duration 누락");

                }

                return true;
            }

            private bool ValidObservation()
            {
                var observations = kHealthMain.Observations;
                // Observations may be absent: a visit with zero entries passes.
                if (observations == null || observations.Count == 0)
                    return true;

                foreach (var observation in observations)
                {
                    if (string.IsNullOrEmpty(observation.Ymd))
                        return InvokeValidation("observation-date 누락");

                    if (string.IsNullOrEmpty(observation.Code))
                        return InvokeValidation("observation-code 누락");

                    if (string.IsNullOrEmpty(observation.Name))
                        return InvokeValidation("observation-codeText 누락");
                }
                return true;
            }


            private bool SetOrganization()
            {
                return SetData(nameof(SetOrganization), () =>
                {
                    // Organization is looked up by the record's saup, patient by its chart, and
                    // author by jr.Jinchal and jr.Ymd.
                    kHealthMain.Organization = organizationRepository.GetOrganization(jr.Saup);
                    return ValidOrganization();
                });
            }

            private bool SetPatient()
            {
                return SetData(nameof(SetPatient), () =>
                {
                    kHealthMain.Patient = patientRepository.GetPatient(jr.Chart);
                    return ValidPatient();
                });
            }

            private bool SetEncounter()
            {
                return SetData(nameof(SetEncounter), () =>
                {
                    // The encounter is derived from the record itself rather than fetched by a
                    // key.
                    kHealthMain.Encounter = encounterRepository.ConvertJrToEncounter(jr);
                    return ValidEncounter();
                });
            }

            private bool SetAuthor()
            {
                return SetData(nameof(SetAuthor), () =>
                {
                    kHealthMain.Author = authorRepository.GetAuthor(jr.Jinchal, jr.Ymd);
                    return ValidAuthor();
                });
            }

            private bool SetConditions()
            {
                return SetData(nameof(SetConditions), () =>
                {
                    kHealthMain.Conditions = conditionRepository.GetConditions(jr);
                    return ValidConditions();
                });
            }

            private bool SetMediRequests()
            {
                return SetData(nameof(SetMediRequests), () =>
                {
                    // Medication requests are looked up by saup, the record's Auto value and its
                    // date.
                    kHealthMain.MediRequests = mediReqRepository.GetMediRequests(jr.Saup, jr.Auto, jr.Ymd);
                    return ValidMediRequests();
                });
            }

            private bool SetObservations()
            {
                return SetData(nameof(SetObservations), () =>
                {
                    // The observation repository throws its own check ("검사 미완료"), which is
                    // reported like the checks below.
                    try
                    {
                        kHealthMain.Observations = observationRepository.GetObservations(jr);
                    }
                    catch (System.ComponentModel.DataAnnotations.ValidationException ex)
                    {
                        // Reports that check as a validation message instead of a saved error; any
                        // other exception still reaches SetData.
                        return InvokeValidation(ex.Message);
                    }
                    return ValidObservation();
                });
            }

            private bool SetProcedures()
            {
                return SetData(nameof(SetProcedures), () =>
                {
                    // Procedures are never sent: the section is always null and the step always
                    // succeeds.
                    kHealthMain.Procedures = null;
                    return true;
                });
            }
            #endregion
        }

        /// <summary>
        /// Result of GetResult: the serialized model and the accession numbers of its observations.
        /// </summary>
        public class GetResultType
        {
            public string Json { get; set; }
            /// <summary>
            /// A deferred Select over Observations, so the numbers are enumerated only when the
            /// success callback uses them; null when Observations is null.
            /// </summary>
            public IEnumerable<string> AccessionNumbers;
        }

        /// <summary>
        /// Read from Program on each use rather than held by this instance.
        /// </summary>
        private KHealthLstRepository KlRepository => Program.KHealthLstRepository;

        /// <summary>
        /// Calls successAction only when the server answers with Message "OK", passing the posted
        /// JSON, the reply and the accession numbers. Every other outcome (a model that fails to
        /// build, a null or non-OK reply, or a thrown exception) calls failAction when one is
        /// given.
        /// </summary>
        private async Task PostAPI(JrModel jr, Action<string, APIResult, IEnumerable<string>> successAction, Action failAction = null)
        {
            var result = await GetResult(jr);
            if (result == null)
            {
                failAction?.Invoke();
                return;
            }


            var json = result.Json;
            try
            {
                // A null reply, for instance when no token is available, fails the ?.Message test
                // and goes to failAction.
                var item = await new KHRestfulAPIRepository().PostDataAsync(json);
                if (item?.Message == "OK")
                {
                    successAction?.Invoke(json, item, result.AccessionNumbers);
                }
                else
                {
                    failAction?.Invoke();
                }
            }
            catch(WebException wex)
            {
                // The server's error body is saved with the exception text, and the posted JSON
                // goes in the detail field.
                string respFromServer = wex.GetErrorResponseString();

                KHealthErrRepository.Instance.Save(new KHealthErr
                {
                    Ymd = jr.Ymd,
                    Chart = jr.Chart,
                    ErrorType = "PostAPI-WebException",
                    Error = wex.ToString() + "\n\n" + respFromServer,
                    ErrorDtl = json,
                });
                failAction?.Invoke();
            }
            catch (Exception ex)
            {
                KHealthErrRepository.Instance.Save(new KHealthErr
                {
                    Ymd = jr.Ymd,
                    Chart = jr.Chart,
                    ErrorType = "PostAPI-Exception",
                    Error = ex.ToString(),
                    ErrorDtl = json,
                });
                failAction?.Invoke();
            }
        }

        /// <summary>
        /// Returns null when any section fails; the captured validation message is logged here,
        /// while exception details were already saved by SaveError.
        /// </summary>
        private async Task<GetResultType> GetResult(JrModel jr)
        {
            string validationMessage = null;

            // The lambda writes the local validationMessage from inside Task.Run; the value is
            // read only after the await completes.
            var mainCreator = new KHealthMainCreator(this, jr, v => { validationMessage = v.Message; });
            if (await mainCreator.SetKHealthMainModel())
            {
                var hhMain = mainCreator.KHealthMain;

                // Captured before SetTestData runs; the masking there does not touch observations.
                var accessionNumbers = hhMain.Observations?.Select(o => o.AccessionNumber);

                // Masking happens before serialization, so in test mode the posted JSON carries
                // the masked values.
                SetTestData(hhMain);

                string json = JsonConvert.SerializeObject(hhMain);
                return new GetResultType { Json = json, AccessionNumbers = accessionNumbers };
            }
            else
            {
                if (!string.IsNullOrEmpty(validationMessage))
                {
                    LogUtils.Save("Validation Error : " + validationMessage);
                }
            }
            return null;
        }

        /// <summary>
        /// Only in test mode, replaces the middle characters of the patient address, each telecom
        /// value and the author's DoctorName and Meonheo with stars; null text becomes an empty
        /// string first.
        /// </summary>
        private void SetTestData(KHealthMain hhMain)
        {
            if (!Program.IsTest)
                return;

            var patient = hhMain.Patient;
            var pAddress = patient.Address;
            if (pAddress != null)
                pAddress.Text = (pAddress.Text ?? "").ReplaceMiddleCharsToStars();

            var pTelecoms = patient.Telecom;
            if (pTelecoms?.Count > 0)
            {
                pTelecoms.ForEach(tel => tel.Value = (tel?.Value ?? "").ReplaceMiddleCharsToStars());
            }

            var author = hhMain.Author;
            author.DoctorName = (author?.DoctorName ?? "").ReplaceMiddleCharsToStars();
            author.Meonheo = (author?.Meonheo ?? "").ReplaceMiddleCharsToStars();
        }

        private readonly JkRepository jkRepository = new JkRepository();
        private readonly YsRepository ysRepository = new YsRepository();
        private readonly BrRepository brRepository = new BrRepository();
        private readonly KtRepository ktRepository = new KtRepository();
        private readonly WjRepository wjRepository = new WjRepository();
        private readonly ChRepository chRepository = new ChRepository();
        private readonly DoctorRepository doctorRepository = new DoctorRepository();
        private readonly KHealthDtlRepository kHealthDtlRepository = new KHealthDtlRepository();

        public KHMainRepository(string ymd)
        {
            this.ymd = ymd;
        }

        public JkRepository JkRepository => jkRepository;

        public YsRepository YsRepository => ysRepository;

        public BrRepository BrRepository => brRepository;

        public KtRepository KtRepository => ktRepository;

        public WjRepository WjRepository => wjRepository;

        public ChRepository ChRepository => chRepository;

        public DoctorRepository DoctorRepository => doctorRepository;

        public string Ymd => ymd;
        private readonly string ymd;

        /// <summary>
        /// Processes each configured saup in turn, then marks the day complete; always returns
        /// true, because per-record failures are only counted and saved.
        /// </summary>
        public async Task<bool> SendData(Action<KHMainProgressArgs> progressAction)
        {
            foreach (var saup in Program.SaupSetup.Keys)
            {
                // Shared program-wide value; each saup's records are loaded and posted only after
                // it is set.
                Program.CurrentSaup = saup;

                // Per-saup tallies passed to SaveCPM; skipped records count as neither.
                var successCount = 0;
                var failCount = 0;

                var jrRepo = new JrRepository(saup);
                var currentCount = 0;
                var jrList = jrRepo.GetListByYmd(ymd);
                foreach (var jr in jrList)
                {
                    // Progress counts every record, including skipped ones: with three records
                    // where the second was already sent, the callback sees 1/3, 2/3 and 3/3 but
                    // only two posts happen.
                    progressAction?.Invoke(new KHMainProgressArgs(jr, ++currentCount, jrList.Count, ProgressType.기본데이터));
                    if (kHealthDtlRepository.Exists(jr))
                    {
                        //이미 결과전송 된 데이터
                        continue;
                    }

                    // Recorded for each record about to be posted, before its outcome is known.
                    KlRepository.UpdateSendDate(Ymd);

                    // Awaited one at a time, so records post in sequence and the counters are
                    // never updated concurrently.
                    await PostAPI(jr, (json, res, accessionNumbers) =>
                    {
                        kHealthDtlRepository.Save(jr, res, accessionNumbers);
                        successCount++;

                    }, () =>
                    {
                        // A failure is still saved, with a null result and no accession numbers.
                        kHealthDtlRepository.Save(jr, null, Enumerable.Empty<string>());
                        failCount++;
                    });
                }

                //CPM 데이터 생성
                KlRepository.SaveCPM(Program.SaupSetup[saup].Yoyangkiho, ymd, successCount, failCount);
            }

            // Runs only after every saup has been processed.
            KlRepository.UpdateComplete(Ymd);
            return true;
        }

        public async Task<bool> SendWaitData(Action<KHMainProgressArgs> progressAction)
        {
            // Wait entries can span saups, so each entry sets its own current saup and builds its
            // own record repository.
            var kds = kHealthDtlRepository.GetWaitModels();

            var currentCount = 0;
            foreach (var kd in kds)
            {
                Program.CurrentSaup = kd.Saup;
                var jrRepo = new JrRepository(kd.Saup);
                var jr = jrRepo.GetModel(kd.Jrauto, kd.Chart, kd.Ymd);

                // Progress is reported before the null check, so jr may be null here.
                progressAction?.Invoke(new KHMainProgressArgs(jr, ++currentCount, kds.Count, ProgressType.검사미완료));
                if (jr == null)
                {
                    //이미 접수된 데이터가 없는 경우
                    kHealthDtlRepository.UpdateWaitToComplete(kd.Auto, null, null, Enumerable.Empty<string>());
                    continue;
                }

                // No failure callback is given, so a failed post leaves the wait entry unchanged
                // by this method.
                await PostAPI(jr, (jsonString, res, accessionNumbers) =>
                {
                    kHealthDtlRepository.UpdateWaitToComplete(kd.Auto, jr, res, accessionNumbers);
                });
            }
            return true;
        }
    }
}
