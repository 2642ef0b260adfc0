/*
 * Holds one serial port's settings as JSON-friendly fields, with stopBit as a number and parity as
 * text, and converts them into the System.IO.Ports enums returned by getStopBit and getParity. The
 * conversion does not happen automatically: initSerialItem must run after the fields are set or
 * loaded. ParamManager.readSerialParam calls it for every port in all three of its lists.
 */
using System;

namespace WatchTestSystem.Utils.param.JSON
{
    [Serializable]
    public class serialParam_list_item
    {
        public int id { get; set; }
        public string name { get; set; }
        public int baudrate { get; set; }
        public int DataBits { get; set; }
        public float stopBit { get; set; }
        public string parity { get; set; }
        private System.IO.Ports.StopBits _stopBit { get; set; }
        public System.IO.Ports.StopBits getStopBit() {
            return _stopBit;
        }
        private System.IO.Ports.Parity _parity { get; set; }
        public System.IO.Ports.Parity getParity() {
            return _parity;
        }
        /// <summary>
        /// Before this runs, both getters return the enum default None. Unrecognized values also
        /// fall back to None; for example, stopBit 3 gives StopBits.None.
        /// </summary>
        public void initSerialItem() {
            if (stopBit == 0)
                _stopBit = System.IO.Ports.StopBits.None;
            else if (stopBit == 1)
                _stopBit = System.IO.Ports.StopBits.One;
            else if (stopBit == 2)
                _stopBit = System.IO.Ports.StopBits.Two;
            else if (stopBit == 1.5)
                _stopBit = System.IO.Ports.StopBits.OnePointFive;
            else
                _stopBit = System.IO.Ports.StopBits.None;
            // Matching is exact and case-sensitive, so "odd" maps to None. A null parity throws
            // NullReferenceException here.
            if (parity.CompareTo("None")==0)
                _parity =  System.IO.Ports.Parity.None;
            else if (parity.CompareTo("Odd")==0)
                _parity = System.IO.Ports.Parity.Odd;
            else if (parity.CompareTo("Even")==0)
                _parity = System.IO.Ports.Parity.Even;
            else if (parity.CompareTo("Mark")==0)
                _parity = System.IO.Ports.Parity.Mark;
            else if (parity.CompareTo("Space")==0)
                _parity = System.IO.Ports.Parity.Space;
            else
                _parity = System.IO.Ports.Parity.None;
        }
    }
}
