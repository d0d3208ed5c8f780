/*
 * Presenter for the main window, doing all device traffic through the shared Controller. Connect
 * validates and resolves the typed address, asks the device for its identity and shows status and
 * clock lag. SetTime compares the device clock with the PC clock and writes the PC time to the
 * device. Both operations finish by refreshing the displayed time lag when they complete.
 */
using System;

using Protocol.Commands;
using Protocol;
using MotProtect.Exceptions;
using System.Text.RegularExpressions;
using System.Threading;

using MotProtect.Properties;

namespace MotProtect.Ui
{
    public class MainFormPresenter : BasePresenter<IMainFormView>, IMainFormPresenter, IPresenter<IMainFormView>
    {
        private Controller _controller;
        private Regex _regex;

        public MainFormPresenter(Controller controller)
        {
            this._controller = controller;
            // The pattern is not anchored, so IsMatch accepts any text containing three uppercase
            // letters followed by three digits; both ABC123 and xABC1234 pass.
            _regex = new Regex("[A-Z]{3}[0-9]{3}");
        }

        #region IMainFormPresenter Members

        public void Connect()
        {
            // The controller connects before the address is checked, so a badly formed address
            // throws FormatException only after this call.
            _controller.Connect();

            string addressStr = View.GetAddress();

            if ((addressStr != Resources.AnyMotprotect) && (!_regex.IsMatch(addressStr)))
            {
                throw new FormatException(Resources.InvalidAddress);
            }

            Address address = SlaveAddressConverter.ConvertToAddress(addressStr);

            // A null address from the converter means no specific device was named, so the address
            // from the GetDevices reply is used. If there is no reply, the status shows not
            // connected.
            if (address == null)
            {
                BaseCommand devices = _controller.GetDevices();

                if (devices == null)
                {
                    View.SetStatus(Resources.NotConnected);
                    return;
                }
                else
                {
                    address = devices.Address;
                }
            }

            BaseCommand response =  _controller.GetInfo(address);

            GetInfoCommand info = response as GetInfoCommand;

            if (info == null)
            {
                View.SetStatus(Resources.NotConnected);
                return;
            }

            View.SetStatus(string.Format(Resources.Connected, info.MOTPROTECT,
                info.SER, info.HW, info.SW));

            showTimeLag();
        }

        private void showTimeLag()
        {
            TimeSpan timeLag = _controller.GetTimeLag();

            View.SetTimeLag(timeLag, DateTime.Now);
        }


        public void SetTime()
        {
            // Device time is whole Unix seconds plus CYCLE in hundredths of a second, so CYCLE 37
            // adds 370 ms.
            GetTimeValuesCommand timeresult = _controller.GetTime();
            /* Собрали время с двумя знаками по сотни секунде */
            DateTime deviceTimeTmp = UnixTimeCoverter.ConvertFromUnixTime(timeresult.TIME);
            /* Добавили компенсацию */
            deviceTimeTmp = deviceTimeTmp.AddMilliseconds(timeresult.CYCLE * 10);
            DateTime pcTime = DateTime.Now;

            /* Если время устройства больше, чем время на ПК... */
            if (DateTime.Compare(pcTime, deviceTimeTmp) < 0)
            {
                /* ...спрашиваем, не ошиблись ли мы и есть ли смысл установить
                 * время ПК на устройство и сравниваем время.*/
                if (View.AskTimeReset(deviceTimeTmp, pcTime))
                {
                    // If the user agrees, the device is rebooted and then, after 200 ms, set to a
                    // PC time read after the pause.
                    _controller.ReBootDevice();
                    Thread.Sleep(200);
                    DateTime time = DateTime.Now;
                    // The sub-second part is sent in hundredths, so 456 ms becomes 45.
                    _controller.SetTime(UnixTimeCoverter.ConvertToUnixTime(time), time.Millisecond / 10);
                }
            }
            else
            {
                /* если время ПК больше - устанавливваем время устройства равным времени ПК.*/
                DateTime curdate = DateTime.Now;
                _controller.SetTime(UnixTimeCoverter.ConvertToUnixTime(curdate), curdate.Millisecond / 10);
            }

            showTimeLag();
        }

        #endregion
    }
}
