using System;
using System.Collections.Generic;
using MotProtect.Model;

namespace MotProtect.Ui
{
    /// <summary>
    /// Edits motor data stored as files and hands it to the device profile. _motors maps each
    /// file path to the motor loaded from it and is refreshed only by GetMotors.
    /// </summary>
    public class ApproximationHelpPresenter : BasePresenter<IApproximationHelpView>, IApproximationHelpPresenter
    {
        #region Private fields

        private static readonly double _sqrt3 = Math.Sqrt(3);

        private Controller _controller;
        /// <summary>
        /// Keys are file paths and are passed straight to File.Delete.
        /// </summary>
        private Dictionary<string, MotorInfo> _motors;

        #endregion

        #region Cons

        public ApproximationHelpPresenter(Controller controller)
        {
            _controller = controller;
        }

        #endregion

        #region IApproximationHelpPresenter Members

        public ICopyProfile DeviceProfilePresenter { get; set; }

        /// <summary>
        /// The name is written into the view's current motor object before it is saved.
        /// </summary>
        public void SaveMotorInfo(string input)
        {
            MotorInfo info = View.GetCurrentMotorInfo();
            info.Name = input;
            _controller.SaveMotorInfo(info);
            View.SetMotorList(GetMotors());
        }

        /// <summary>
        /// Matches by reference, so only an instance taken from the last GetMotors result is found.
        /// </summary>
        public void DeleteMotorInfo(MotorInfo motorInfo)
        {
            if (motorInfo == null) return;

            foreach (var i in _motors)
            {
                if (i.Value == motorInfo)
                {
                    System.IO.File.Delete(i.Key);
                }
            }
            View.SetMotorList(GetMotors());
        }

        public void OpenMotorInfo(MotorInfo motorInfo)
        {
            if (motorInfo == null) return;
            // Loaded values are the reference for the Changed flags.
            motorInfo.SetAllNotChanged();
            View.SetCurrentMotorInfo(motorInfo, false);
        }

        /// <summary>
        /// 7.5 kW motor, 400 V delta, cos phi 0.85, Eta 0.9; the currents follow from these.
        /// </summary>
        public void SetDefaultMotorInfo()
        {
            MotorInfo info = new MotorInfo
                                 {
                                     Name = "Default",
                                     Power = 7.5,
                                     DeltaVoltage = 400,
                                     CosPhi = 0.85,
                                     Eta = 0.9
                                 };
            calculate(info);
            info.SetAllNotChanged();
            View.SetCurrentMotorInfo(info, false);
        }

        /// <summary>
        /// Caches the result so DeleteMotorInfo can map a motor instance back to its file path.
        /// </summary>
        public Dictionary<string, MotorInfo> GetMotors()
        {
            _motors = _controller.GetMotors();
            return _motors;
        }

        public void CopyToProfile()
        {
            if (DeviceProfilePresenter == null) return;
            DeviceProfilePresenter.SetMotorInfo(View.GetCurrentMotorInfo());
        }

        public void Recalculate()
        {
            MotorInfo info = View.GetCurrentMotorInfo();
            calculate(info);
            info.SetAllNotChanged();
            View.SetCurrentMotorInfo(info, false);
        }

        #endregion

        /// <summary>
        /// Star and delta figures are tied by sqrt(3); an edited star figure gives its delta
        /// partner, otherwise delta gives star. Power = sqrt3 * U * I * cos phi * Eta / 1000 then
        /// gives Eta (current entered by user) or the currents.
        /// </summary>
        private static void calculate(MotorInfo info)
        {
            if (info.StarVoltageChanged && !info.DeltaVoltageChanged)
            {
                info.DeltaVoltage = Math.Round(info.StarVoltage / _sqrt3, 1);
            }
            else
            {
                info.StarVoltage = Math.Round(info.DeltaVoltage * _sqrt3, 1);
            }

            double factor = _sqrt3 * info.DeltaVoltage * info.CosPhi * info.Eta;
            if (!info.CurrentEnteredByUser && factor != 0)
            {
                info.DeltaCurrent = Math.Round(info.Power * 1000 / factor, 2);
                info.StarCurrent = Math.Round(info.DeltaCurrent / _sqrt3, 2);
                return;
            }

            if (info.StarCurrentChanged && !info.DeltaCurrentChanged)
            {
                info.DeltaCurrent = Math.Round(info.StarCurrent * _sqrt3, 2);
            }
            else
            {
                info.StarCurrent = Math.Round(info.DeltaCurrent / _sqrt3, 2);
            }

            double apparent = _sqrt3 * info.DeltaVoltage * info.DeltaCurrent * info.CosPhi;
            if (info.CurrentEnteredByUser && apparent != 0)
            {
                info.Eta = Math.Round(info.Power * 1000 / apparent, 3);
            }
        }
    }
}
