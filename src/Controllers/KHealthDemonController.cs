/*
 * Sends health records through ApiService, records each outcome in the local detail and list
 * tables, and shows progress and per-record status on the view. Run and Resend refuse to start
 * while IsRunning is set; IsRunning lives in the view's IsPending flag and makes a new
 * CancellationTokenSource for each run, which CancelSend cancels. SendData starts sending masked
 * copies of the records from seven days before today, posts the normal records for the view's
 * date, marks that date complete, then retries rows that are still waiting. CatchAsync wraps each
 * record so that cancellation ends the run, a KHealthException stops the current loop, and other
 * errors are only logged.
 */
using wellaRia.Exceptions;
using wellaRia.Models;
using wellaRia.Repositories;
using wellaRia.Services;
using wellaRia.Services.DB;
using wellaRia.Views;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace wellaRia.Controllers
{
    public class KHealthDemonController
    {
        readonly KHealthDtlRepository _dtlRepository = new KHealthDtlRepository();
        readonly KHealthLstRepository _lstRepository = new KHealthLstRepository();
        readonly LstService _lstService = new LstService();
        readonly JrService _jrService = new JrService();
        readonly ApiService _apiService = new ApiService();

        readonly Views.IKHealthDemon _view;
        /// <summary>
        /// Exists only while IsRunning is true and is null otherwise, so the callbacks that read
        /// _cts.Token must run inside Run or Resend.
        /// </summary>
        CancellationTokenSource _cts;

        /// <summary>
        /// Read from the view on every access, so each use reflects the view's date at that moment.
        /// </summary>
        string Ymd => _view.Date.ToString("yyyyMMdd");

        /// <summary>
        /// Returns true to let the caller go on to the next record and false to make it stop. chart
        /// is used only in the log entry for unexpected exceptions.
        /// </summary>
        async Task<bool> CatchAsync(string chart, Func<Task> callback, bool manually)
        {
            try
            {
                await callback();
            }
            catch (OperationCanceledException)
            {
                // 작업이 취소되었으니 while 루프를 나갑니다.
                throw;
            }
            catch (KHealthException ex)
            {
                KHealthErrRepository.Instance.Save(ex.ToKHealthErr());

                // Authentication failures are shown only on a manual run; on an automatic run they
                // are saved without a message.
                if (ex.ErrorType == "TokenError" && manually)
                {
                    _view.ShowMessage($"인증에 실패했습니다. 계정 정보를 확인하세요.\n\n오류내용:\n{ex.Message}");
                }

                return false;
            }
            catch (Exception ex)
            {
                // Unexpected errors are saved with the view's date and the record's chart. They
                // then fall through to return true, so the loop continues.
                KHealthErrRepository.Instance.Save(new KHealthErr
                {
                    Ymd = Ymd,
                    ErrorType = ex.GetType().ToString(),
                    Error = ex.ToString(),
                    Chart = chart,
                });
            }

            return true;
        }

        async Task<bool> ProcessWaitData(JrModel jr, KHealthDtlModel kd, string chart, bool manually)
        {
            return await CatchAsync(chart, async () =>
            {
                // When there is no source record, the waiting row is closed as complete, with no
                // result and no accession numbers.
                if (jr == null)
                {
                    _dtlRepository.UpdateWaitToComplete(kd.Auto, null, null, Enumerable.Empty<string>());
                    return;
                }

                await _apiService.PostKHealthData(
                    jr,
                    (result, dto) =>
                    {
                        _view.SetSendingStatus(jr.Auto, "성공");
                        _dtlRepository.UpdateWaitToComplete(kd.Auto, jr, result, dto.AccessionNumbers);
                    },
                    (errorReason) =>
                    {
                        // On a failed post, only the view is updated; the detail row is not
                        // changed.
                        _view.SetSendingStatus(jr.Auto, "실패", errorReason);
                    },
                    _cts.Token);
            }, manually);
        }

        /// <summary>
        /// Uses today's clock date minus seven days, not the view's date. An error on one record is
        /// swallowed with nothing logged, and the next record is tried. No cancellation token is
        /// passed.
        /// </summary>
        async Task SendDataOneWeeksAgo()
        {
            var ymd = DateTime.Now.AddDays(-7).ToString("yyyyMMdd"); // 7일 전 날짜

            foreach (var args in _jrService.GetNormalDatas(ymd, true))
            {
                try
                {
                    var jr = args.Jr;
                    var dto = await _apiService.ConvertJrToDto(jr, false);

                    _apiService.MaskingHardData(dto);

                    await _apiService.PostDataAsync(dto);
                }
                catch
                {
                    continue;
                }
            }
        }

        async Task SendData(bool manually)
        {
            int successCount = 0;
            int failCount = 0;

            // The task starts at once. An automatic run waits for it before the day's records,
            // while a manual run lets it continue alongside and never awaits it here.
            var secondTask = SendDataOneWeeksAgo();
            if (manually == false)
            {
                await secondTask;
            }

            foreach (var data in _jrService.GetNormalDatas(Ymd, true))
            {
                SendingProgress(data);

                var jr = data.Jr;

                if (!await CatchAsync(
                    data.Jr.Chart,
                    async () =>
                    {
                        // Called for every record, before each post, not once per run.
                        _lstRepository.UpdateSendDate(Ymd);

                        await _apiService.PostKHealthData(
                            jr,
                            (result, dto) =>
                            {
                                _view.SetSendingStatus(jr.Auto, "성공");
                                _dtlRepository.Save(jr, result, dto.AccessionNumbers);
                                successCount++;
                            },
                            (errorReason) =>
                            {
                                _view.SetSendingStatus(jr.Auto, "실패", errorReason);
                                _dtlRepository.Save(jr, null, Enumerable.Empty<string>());
                                failCount++;
                            },
                            _cts.Token);
                    }, manually))
                {
                    // A KHealthException stops the day's loop, but the list is still marked
                    // complete and waiting rows are still retried below.
                    break;
                }

                // Counts are reported to cpm only after the last record of a saup, whether that
                // record was sent or not; the counts are cumulative across the whole run.
                if (data.IsLastSaup)
                {
                    _lstRepository.SaveCPM(Program.CurrentYKiho, Ymd, successCount, failCount);
                }
            }

            // Skipped only when an exception such as cancellation leaves the loop; a break still
            // reaches this line.
            _lstRepository.UpdateComplete(Ymd);

            foreach (var args in _jrService.GetWaitDatas(Ymd))
            {
                SendingProgress(args);

                var jr = args.Jr;
                var kd = args.Kd;

                // The source record can be missing, so the chart falls back to the detail row's
                // chart.
                if (!await ProcessWaitData(jr, kd, args.Jr?.Chart ?? kd.Chart, manually))
                {
                    break;
                }
            }
        }

        void SendingProgress(KHMainProgressArgs e)
        {
            _view.SetProgress(e);
        }

        public KHealthDemonController(Views.IKHealthDemon view)
        {
            view.SetController(this);
            _view = view;

            var inputDate = Program.BaselistRepository.GetSendDate();
            view.Initialize(inputDate);
        }

        /// <summary>
        /// On a manual run, messages are shown when busy and when done. The done message also
        /// appears when nothing was sent or the run was cancelled. Old error rows are deleted
        /// whether or not anything was sent.
        /// </summary>
        public async Task Run(bool manually = false)
        {
            if (IsRunning)
            {
                if (manually)
                {
                    _view.ShowMessage("데이터가 전송중입니다.!!");
                }

                return;
            }

            IsRunning = true;

            try
            {
                // Cancellation is swallowed here so that the cleanup and the completion message
                // still run.
                if (_lstService.CanSendData(Ymd, manually))
                {
                    try
                    {
                        _view.ClearGrid();
                        await SendData(manually);
                    }
                    catch (OperationCanceledException)
                    {

                    }
                }

                KHealthErrRepository.Instance.DeleteOlderThanTwoWeeksData();
            }
            finally
            {
                IsRunning = false;
            }

            if (manually)
            {
                _view.ShowMessage("작업이 완료되었습니다.");
            }
        }

        /// <summary>
        /// Progress counts from one, so the first row is shown as 1 of the total. manually is
        /// passed as false, so token failures are saved but not shown.
        /// </summary>
        async Task _Resend(System.Collections.Generic.IEnumerable<KHealthDtlModel> kds)
        {
            var totalCount = kds.Count();
            var currentCount = 0;

            _view.ClearGrid();

            foreach (var kd in kds)
            {
                // The current saup is switched to each row's saup before that row's source record
                // is looked up.
                Program.CurrentSaup = kd.Saup;
                var jr = _jrService.GetJrByKd(kd);
                var args = new KHMainProgressArgs(jr, ++currentCount, totalCount, ProgressType.검사미완료, kd);
                SendingProgress(args);
                if (!await ProcessWaitData(jr, kd, kd.Chart, false))
                {
                    break;
                }
            }
        }

        internal async Task Resend(System.Collections.Generic.IEnumerable<KHealthDtlModel> kds)
        {
            if (IsRunning)
            {
                _view.ShowMessage("데이터가 전송중입니다.!!");
                return;
            }

            IsRunning = true;

            try
            {
                await _Resend(kds);
            }
            catch (OperationCanceledException)
            {
            }
            finally
            {
                IsRunning = false;
            }
        }

        internal void CancelSend()
        {
            _cts?.Cancel(); // 취소 요청
        }

        public bool IsRunning
        {
            // The running flag is stored in the view, not in the controller. Setting it also
            // clears the progress display.
            get => _view.IsPending;
            set
            {
                _view.IsPending = value; 
                
                _view.ClearProgress();

                if (value)
                {
                    _cts?.Cancel();
                    _cts?.Dispose();
                    _cts = new CancellationTokenSource();                    
                }
                else
                {
                    _cts?.Dispose();
                    _cts = null;
                }                
            }
        }
    }
}
