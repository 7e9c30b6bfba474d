/*
 * Keeps a shared, static table of named live values, each converted from a raw reading as raw *
 * scale + offset, and can log snapshots of them to a text file. Creating a clsELNEBEX4data
 * instance rebuilds the table, and setRawData then updates entries by index or by name. When
 * logging is on, checkDataLog turns list positions 1 to 25 into one tab-separated line in a
 * 100-line buffer. The saveFileActive setter picks a new timestamped file when logging starts and
 * flushes the buffer when it stops; writeLog appends the buffer to the file and empties it
 * whenever it fills.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.IO;

namespace PelsaLix
{
    public class clsELNEBEX4data
    {
        /// <summary>
        /// Log lines are buffered 100 at a time and written to disk when the buffer fills or
        /// logging is switched off.
        /// </summary>
        public static string[] logData = new string[100];
        /// <summary>
        /// Number of lines filled in logData, which is also the next free slot; writeLog resets it
        /// to 0.
        /// </summary>
        static int logIndex = 0;
        static bool _logActive = false;
        /// <summary>
        /// Set only when logging turns on, so every flush within one logging session appends to the
        /// same file.
        /// </summary>
        static string sFileName = "";

        /// <summary>
        /// Static, so all instances share it, and each constructor call replaces it. The first
        /// element is the version entry (index 99), followed by entries with index 0 to 50 in list
        /// order, so list position k holds index k-1 for k &gt;= 1.
        /// </summary>
        public static ICollection<clsData> datas;
        public static void setRawData(int index, int raw)
        {
            // The index must be one the constructor registered. Example: Twater has scale 0.1 and
            // offset -50, so raw 900 gives 900 * 0.1 - 50 = 40.
            var item = datas.Where(x=>x.index==index).FirstOrDefault();
            item.rawvalue = raw;
            item.value = raw * item.scale + item.offset;
        }
        public static void setRawData(string name, float raw)
        {
            // Unlike the index overload, this one takes a float and leaves rawvalue unchanged;
            // only value is recomputed.
            var item = datas.Where(x => x.name == name).FirstOrDefault();
            item.value =  raw * item.scale + item.offset;
        }
        public static bool saveFileActive // property
        {
            get { return _logActive; }   // get method
            set { 
                // Only a false-to-true change picks a file name, so setting true again mid-session
                // keeps appending to the current file. A restart within the same second reuses the
                // same name and appends to it.
                if(value && !_logActive)
                {
                    sFileName = "DataLog_" + DateTime.Now.ToString("yyyyMMdd_HHmmss") + ".txt";
                }
                // The flush runs before the flag is cleared, so lines buffered since the last full
                // batch are written out.
                if (!value && logIndex > 0)
                {
                    writeLog();
                }
                _logActive = value;  // set method
            }
        }
        public static void checkDataLog()
        {
            if(saveFileActive)
            {
                // Each line starts with the time of day to the millisecond, followed by
                // tab-separated values.
                logData[logIndex] = DateTime.Now.ToString("HH:mm:ss,fff");
                // Positions 1 to 25 skip the version entry and cover indices 0 (RPM) through 24
                // (Status2). Values use the current culture's number format.
                for(int i=1;i<26;i++)
                {
                    logData[logIndex] += "\t" + datas.ElementAt(i).value.ToString();
                }
                logIndex++;
                // Flushing at 100 keeps logIndex inside the 100-slot array.
                if(logIndex>=100)
                {
                    writeLog();
                }
            }
        }
        /// <summary>
        /// Appends the buffered lines to the log file and empties the buffer. The file name is
        /// relative, so it lands in the process's current directory.
        /// </summary>
        private static void writeLog()
        {
            // Take(logIndex) writes only the filled slots, so a partial buffer adds no empty
            // lines.
            File.AppendAllLines(sFileName, logData.Take(logIndex));
            logIndex = 0;
            logData = new string[100];
        }
        public clsELNEBEX4data()
        {
            var linkki = new List<clsData>();
            // Its raw value is stored, but value stays 0 until setRawData recalculates it, because
            // the constructor never applies scale and offset.
            var itemj = new clsData("version", 99, 4058, 1 / 1000.0f, 0, 3);
            linkki.Add(itemj);
            datas = linkki;

            // pos numbers the remaining entries 0 to 50 in the order they are added, and
            // setRawData(int, ...) finds them by this number.
            int pos = 0;
            datas.Add(new clsData("RPM", pos++, 0, 1, 0, 0));
            datas.Add(new clsData("Twater", pos++, 0, 0.1f, -50, 1));
            datas.Add(new clsData("Tair", pos++, 0, 0.1f, -50, 1));
            datas.Add(new clsData("Voltage 12V", pos++, 0, 0.01f, 0, 2));
            datas.Add(new clsData("MAP", pos++, 0, 1 / 1000.0f, 0, 3));
            datas.Add(new clsData("Throttle", pos++, 0, 1, 0, 1));
            datas.Add(new clsData("Lambda", pos++, 0, 0.01f, 0, 2));
            datas.Add(new clsData("Inj", pos++, 0, 1 / 1000.0f, 0, 3));
            datas.Add(new clsData("Idle PID", pos++, 0, 0.1f, 0, 1));
            datas.Add(new clsData("Boost PID", pos++, 0, 0.1f, 0, 1));
            datas.Add(new clsData("KTYPE1", pos++, 0, 1, 0, 0));
            datas.Add(new clsData("Ign Adv", pos++, 0, 0.1f, 0, 1));
            datas.Add(new clsData("T1", pos++, 0, 1, 0, 1));
            datas.Add(new clsData("T2", pos++, 0, 1, 0, 1));
            datas.Add(new clsData("T3", pos++, 0, 1, 0, 1));
            datas.Add(new clsData("T4", pos++, 0, 1, 0, 1));
            datas.Add(new clsData("KNOCK1", pos++, 0, 1, 0, 1));
            datas.Add(new clsData("V2", pos++, 0, 1, 0, 1));
            datas.Add(new clsData("Exhaust pressure V3", pos++, 0, 0.01f, 0, 2));
            datas.Add(new clsData("V4", pos++, 0, 1, 0, 1));
            datas.Add(new clsData("item20", pos++, 0, 1, 0, 1));
            datas.Add(new clsData("item21", pos++, 0, 1, 0, 1));
            datas.Add(new clsData("Status", pos++, 0, 1, 0, 1));
            datas.Add(new clsData("Voltage 5V", pos++, 0, 0.01f, 0, 2));
            datas.Add(new clsData("Status2", pos++, 0, 1, 0, 0));
            datas.Add(new clsData("AD9", pos++, 0, 0.1f, 0, 1));
            datas.Add(new clsData("AD10", pos++, 0, 0.1f, 0, 1));
            datas.Add(new clsData("input3", pos++, 0, 1, 0, 0));
            datas.Add(new clsData("input4", pos++, 0, 1, 0, 0));
            datas.Add(new clsData("rpm2 NOT", pos++, 0, 1, 0, 0));
            datas.Add(new clsData("PID1", pos++, 0, 0.1f, 0, 1));
            datas.Add(new clsData("PID2", pos++, 0, 0.1f, 0, 1));
            datas.Add(new clsData("PID3", pos++, 0, 0.1f, 0, 1));
            datas.Add(new clsData("PID4", pos++, 0, 0.1f, 0, 1));
            datas.Add(new clsData("PID5", pos++, 0, 0.1f, 0, 1));
            datas.Add(new clsData("PID6", pos++, 0, 0.1f, 0, 1));
            datas.Add(new clsData("PID7", pos++, 0, 0.1f, 0, 1));
            datas.Add(new clsData("RELAY bits", pos++, 0, 1, 0, 0));
            datas.Add(new clsData("INPUT bits", pos++, 0, 1, 0, 0));
            datas.Add(new clsData("item39", pos++, 0, 1, 0, 1));
            datas.Add(new clsData("item40", pos++, 0, 1, 0, 1));
            datas.Add(new clsData("item41", pos++, 0, 1, 0, 1));
            datas.Add(new clsData("item42", pos++, 0, 1, 0, 1));
            datas.Add(new clsData("item43", pos++, 0, 1, 0, 1));
            datas.Add(new clsData("item44", pos++, 0, 1, 0, 1));
            datas.Add(new clsData("PID_Setpoint", pos++, 0, 1, 0, 2));
            datas.Add(new clsData("PID_P", pos++, 0, 1, 0, 2));
            datas.Add(new clsData("PID_I", pos++, 0, 1, 0, 2));
            datas.Add(new clsData("PID_D", pos++, 0, 1, 0, 2));
            datas.Add(new clsData("PID_Out", pos++, 0, 0.1f, 0, 2));
            datas.Add(new clsData("PID_V", pos++, 0, 1, 0, 2));
        }

           
    }
    /// <summary>
    /// One table entry. setRawData stores the converted reading in value, and decimals sets how
    /// many fraction digits getValue shows.
    /// </summary>
    public class clsData
    {
        public string name { get; set; }
        public int index { get; set; }
        public int rawvalue { get; set; }
        public float value { get; set; }
        public float scale { get; set; }
        public float offset { get; set; }
        public int decimals { get; set; }

        public clsData(string _name, int _index, int _rawvalue, float _scale, float _offset, int _decimals)
        {
            name = _name; 
            index = _index;
            rawvalue = _rawvalue;
            scale = _scale;
            offset = _offset;
            decimals = _decimals;
        }
        public string getValue()
        {
            // The N format adds group separators using the current culture. For example, value
            // 1234.5 with decimals 1 gives 1,234.5 under an English culture.
            return value.ToString("N" + decimals.ToString());
        }
    }
    public class clsDataRel
    {
        public string ItemName { get; set; }
        public string Desc { get; set; }
        public uint BitIndex { get; set; }
        public clsDataRel(string item, string desc, uint bitIdx)
        {
            ItemName = item;
            Desc = desc;
            BitIndex = bitIdx;
        }
    }
}
