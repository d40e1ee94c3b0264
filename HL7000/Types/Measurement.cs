/*
 * Declares the Measurement model type and the constants and enums describing a packed measurement
 * setting. Sensor type sits in the lowest byte, mode in the second and sensor in the third, each
 * picked out by its mask. Update does nothing, and Edit only checks that the parent is a Folder.
 */
using HL7000.Controllers;
using HL7000.DialogControl;
using HL7000.Helper;
using HL7000.Model.Types;
using HL7000.MultiLanguage;
using ModelController;
using System.Windows;

namespace HL7000.Types {
    public class Measurement : ModelType {
        public const int FFT_SIZE_CORRELATION = 16384;
        public const int SENSORTYPE_MASK = 0x000000FF;  // Lowest byte
        /// <summary>
        /// Example: for 0x00020102, (v &amp; MEASMODE_MASK) &gt;&gt; 8 gives 1 (Online), (v &amp;
        /// MEASSENSOR_MASK) &gt;&gt; 16 gives 2 (Hydrophone) and v &amp; SENSORTYPE_MASK gives 2
        /// (MultiSensor).
        /// </summary>
        public const int MEASMODE_MASK = 0x0000FF00;    // Second from the lowest
        public const int MEASSENSOR_MASK = 0x00FF0000;  // Third from the lowest

        #region SensorType flags (bitmask)
        public enum ESensorType {
            ESensorType_Unknown = 0,
            /// <summary>
            /// Sender
            /// </summary>
            ESensorType_PowerTransmitter = 0x01,
            /// <summary>
            /// Smart Receiver
            /// </summary>
            ESensorType_MultiSensor = 0x02
        }
        #endregion

        #region MeasMode flags
        public enum EMeasMode {
            EMeasMode_Unknowm = 0,
            /// <summary>
            /// Online measurement.
            /// </summary>
            EMeasMode_Online = 0x01,
            /// <summary>
            /// Offline measurement
            /// </summary>
            EMeasMode_Offline = 0x02,
            /// <summary>
            /// Trunkmain measurement
            /// </summary>
            EMeasMode_Trunkmain = 0x03
        }
        #endregion

        #region MeasSensor flags (bitmask)
        public enum EMeasSensor {
            EMeasSensor_Unknowm = 0,
            /// <summary>
            /// Microphone
            /// </summary>
            EMeasSensor_Acustical = 0x01,
            /// <summary>
            /// Accelerometer
            /// </summary>
            EMeasSensor_Hydrophone = 0x02
        }
        #endregion


        #region Constructors
        public Measurement(uint handle)
            : base(handle) { }

        #endregion

        #region Actions

        public override void Update(Controller ctrlr) {
        }

        public override void Edit(Controller ctrlr) {

            Folder folder1 = ctrlr.GetType(_parentHandle) as Folder;
            if (folder1 == null)
                return;
        }


        #endregion
    }
}
