/*
 * A settings view that holds the send days, the run time, and an account ID and password, and is
 * bound to its controller.
 */
namespace wellaRia.Controllers
{
    public interface IKHealthSetting
    {
        int SendDays { get; set; }
        System.DateTime RunningTime { get; set; }

        void SetController(KHealthSettingController controller);
        string Id { get; set; }
        string Pw { get; set; }
    }
}
