/*
 * Talks to the device over a serial port using framed packets: 0xBB, a command byte, a 16-bit
 * big-endian length, the payload and an 8-bit additive checksum. sendElnebex4ComPacket builds
 * outgoing frames. newCommCheck parses incoming bytes with a byte-by-byte state machine and passes
 * each checked packet to analyzPacket, which decodes it by command into clsELNEBEX4par or
 * clsELNEBEX4data values and raises global events. An EE read works in two steps: ReadEE_data
 * queues a pending clsEEdata in the static eeCollection and sends the request, and the
 * ReadEEreturn reply is matched to that entry by offset, decoded, stored through setEEdata and
 * removed. The port, pending list and tick counters are static, so every instance shares them and
 * the latest constructor call wins.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Data;
using System.Linq.Expressions;
using System.IO.Ports;
using System.Threading;
using log4net;


namespace PelsaLix
{
    /// <summary>
    /// Instance members hold the receive-parser state and the PID poll timer; everything the
    /// decoders touch is static.
    /// </summary>
    public class clsCOM
    {
        /// <summary>
        /// Static, so each constructor call replaces it with a fresh 100-slot buffer at index 0.
        /// </summary>
        private static ScopeData scopeData;

        /// <summary>
        /// Runs on a thread-pool thread from the static timer tim, first after 1 s and then every
        /// 100 ms, independent of any instance or the UI thread.
        /// </summary>
        static void tmrThreadingTimer_TimerCallback(object state)
        {
            checkEEReadReq(DateTime.Now, "sdf");
        }

        /// <summary>
        /// A Windows Forms timer, so TimerPID_Tick runs on the UI message loop; PIDrequests
        /// switches it on and off.
        /// </summary>
        System.Windows.Forms.Timer timerPIDreq;

        /// <summary>
        /// Assigns the shared static port, parameter object and pending-read list, so a second
        /// instance redirects all sends and EE-read matching for earlier ones.
        /// </summary>
        public clsCOM(System.IO.Ports.SerialPort sp, clsELNEBEX4par par)
        {
            eePar = par;
            Port1 = sp;
            eeCollection = new List<clsEEdata>();
            clsEEdata ed = new clsEEdata();
            // The pending list starts with one entry at offset 1 that has no read type set.
            ed.offset = 1; // alku
            eeCollection.Add(ed);
            timerPIDreq = new System.Windows.Forms.Timer();
            timerPIDreq.Tick += TimerPID_Tick;
            // Sets 500 ms between PID requests; the timer stays stopped until PIDrequests enables
            // it.
            timerPIDreq.Interval = 500;

            scopeData = new ScopeData();
            scopeData.index = 0;
            scopeData.data = new ScopeItem[100];


        }

        private static System.IO.Ports.SerialPort Port1;
        private static clsELNEBEX4par eePar;
        private static ICollection<clsEEdata> eeCollection;
        private static bool _continue;

        /// <summary>
        /// Parser state for newCommCheck; it is kept in fields so a packet split across several
        /// calls resumes where it stopped. pPlace is the byte position within the frame, lopetus
        /// the position of the checksum byte, dlen the payload length and myCRC8 the running sum.
        /// </summary>
        private int pPlace;
        private byte cmd;
        private int lopetus;
        private int dlen;
        private byte[] tempData;
        private byte[] Data;
        private bool PacketReady;
        private byte myCRC8;

        public const int COUNTER_PAR_OFFSET = 10;
        public const int NAME_PAR_OFFSET = 30;
        public const int INFO_PAR_OFFSET = 50;
        public const int GEN_PAR_OFFSET = 200;
        public const int ALS_PAR_OFFSET = 800;
        public const int INJ_PAR_OFFSET = 5000;
        public const int IGN_PAR_OFFSET = 7500;
        public const int TRIG_PAR_OFFSET = 1000;
        public const int MEAS_PAR_HIGHEST_OFFSET = 1800;
        public const int MEAS_PAR_OFFSET = 2000;
        public const int OUTPUT_PAR_OFFSET = 3500;
        public const int PWM_PAR_OFFSET = 4000;
        public const int IDLE_PAR_OFFSET = 4300;
        public const int LAMBDA_PAR_OFFSET = 4350;
        public const int BOOST_PAR_OFFSET = 4400;
        public const int THRAE_PAR_OFFSET = 4500;
        public const int MAP_HIRES_2250_1_EEOFF = 10000;
        public const int MAP_LORES_1250_1_EEOFF = 25000;
        public const int MAP16_X_SOURCE_ITEM = 2300;
        public const int MAP16_Y_SOURCE_ITEM = 2304;
        public const int MAP8_X_SOURCE_ITEM = 1200;
        public const int MAP8_Y_SOURCE_ITEM = 1204;

        private string[] dataLog = new string[1000];

        /// <summary>
        /// Called every 100 ms from the timer thread; it reads only the count of pending reads in
        /// eeCollection.
        /// </summary>
        private static void checkEEReadReq(DateTime d, string name)
        {
            int amax = eeCollection.Count;
        }

        private void timer_Tick(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Sends one byte with a 100 ms write timeout; a failure is logged and swallowed, so the
        /// caller goes on to the next byte of the frame.
        /// </summary>
        private void PrintByte(byte value)
        {
            try
            {
                // GetBytes on the Int16 gives two bytes in machine order, and only the first is
                // written; on a little-endian host that is the low byte, i.e. the value itself.
                byte[] tempData = System.BitConverter.GetBytes(System.Convert.ToInt16(value));
                Port1.WriteTimeout = 100;
                Port1.Write(tempData, 0, 1);
            }
            catch (Exception ex)
            {
                log.Error("SerialPortWrite:", ex);
            }
        }

        /// <summary>
        /// Does nothing when the port is null or closed. Data must hold at least le bytes. The
        /// checksum starts at cmd and adds the two length bytes and every payload byte modulo 256;
        /// the 0xBB sync byte is not included. Example: cmd 112, le 2, data {5, 0} gives 112 + 0 +
        /// 2 + 5 + 0 = 119.
        /// </summary>
        public void sendElnebex4ComPacket(byte cmd, byte[] Data, int le)
        {
            if (Port1 == null) return;

            try
            {
                if (Port1.IsOpen)
                {
                    PrintByte(0xBB);
                    PrintByte(cmd);
                    byte crc = cmd; ;
                    PrintByte(System.Convert.ToByte(le / 256));
                    // The high length byte is added first; the low byte follows with an explicit
                    // modulo 256 to stay within a byte.
                    crc = System.Convert.ToByte(crc + System.Convert.ToInt16(le / 256));
                    PrintByte(System.Convert.ToByte(le % 256));
                    crc = System.Convert.ToByte((crc + le % 256) % 256);
                    for (int i = 0; i <= le - 1; i++)
                    {
                        PrintByte(System.Convert.ToByte(Data[i]));
                        // Byte compound addition wraps silently, so crc is already the sum modulo
                        // 256 when it is sent.
                        crc += Data[i];

                    }
                    PrintByte(System.Convert.ToByte(crc % 256));
                }
            }
            catch (Exception ex)
            { log.Error("SEnd error: " + ex.Message.ToString()); }
        }

        /// <summary>
        /// Reads as long as bytes are waiting and the port stays open, and dispatches every
        /// complete packet before reading further. Returns 1 when the buffer is drained and 0 on
        /// any exception. The parser state is not reset after an exception, so the next call
        /// continues from the same pPlace.
        /// </summary>
        public int newCommCheck(System.IO.Ports.SerialPort sp1)
        {
            int a = 0;
            int rd;
            try
            {
                do
                {
                    if (sp1.BytesToRead > 0)
                    {
                        switch (pPlace)
                        {
                            // Bytes other than 0xBB are logged and dropped one at a time until a
                            // sync byte appears, so the parser can resynchronise after noise.
                            case 0: // SYNC 
                                cmd = System.Convert.ToByte(sp1.ReadByte());
                                if (cmd == 0xBB)
                                {
                                    pPlace = pPlace + 1;
                                    lopetus = 20;
                                    PacketReady = false;
                                }
                                else
                                {
                                    log.Warn("Not command " + cmd.ToString() + " hex(" + cmd.ToString() + " ) ~" + cmd.ToString() + " " + DateTime.Now.ToString());
                                    cmd = 0;
                                    pPlace = 0;
                                    PacketReady = false;
                                }
                                break;
                            case 1: // START     
                                cmd = System.Convert.ToByte(sp1.ReadByte());
                                myCRC8 = cmd;
                                pPlace++;
                                break;
                            // The high length byte is scaled by 256. Any value of 8 or more gives
                            // at least 2048 > 2000, which drops the frame and returns to sync
                            // hunting.
                            case 2:
                                dlen = System.Convert.ToByte(sp1.ReadByte());
                                dlen *= 256;
                                myCRC8 += (byte)(dlen / 256);
                                pPlace++;
                                if (dlen > 2000)
                                {
                                    pPlace = 0;
                                    cmd = 0;
                                    dlen = 0;
                                }
                                break;
                            // (byte)dlen truncates to the low length byte, keeping the checksum
                            // consistent with the sender. lopetus = dlen + 4 is the checksum
                            // position, because payload bytes occupy positions 4 to dlen+3.
                            // Example: dlen 3 puts payload at 4, 5, 6 and the checksum at 7.
                            case 3:
                                dlen += System.Convert.ToByte(sp1.ReadByte());
                                myCRC8 += (byte)dlen;
                                pPlace++;
                                lopetus = dlen + 4;
                                // Array.Resize leaves the array untouched when the length is
                                // unchanged, so consecutive packets of equal length reuse and
                                // overwrite the same buffer.
                                Array.Resize(ref Data, dlen == 0 ? 0 : dlen);
                                break;
                            default:
                                if (lopetus == pPlace) //CRC
                                {
                                    // A match marks the packet ready; a mismatch logs and returns
                                    // to sync hunting, discarding the whole frame.
                                    if (System.Convert.ToByte(sp1.ReadByte()) == myCRC8 % 256)
                                    {
                                        PacketReady = true;
                                        pPlace = 0;

                                    }
                                    else
                                    { 
                                        log.Warn("CRC error ");

                                        pPlace = 0;
                                        cmd = 0;
                                        dlen = 0;
                                    }
                                }
                                else
                                {
                                    // Position pPlace maps to Data[pPlace - 4], and every payload
                                    // byte also joins the running checksum.
                                    byte p = 0;
                                    p = System.Convert.ToByte(sp1.ReadByte());
                                    myCRC8 += p;
                                    Data[pPlace - 4] = p;
                                    pPlace = pPlace + 1;

                                }
                                break;
                        }

                        // cnt counts accepted packets for the per-second rate that analyzPacket
                        // computes.
                        if (PacketReady == true)
                        {
                            cnt++;
                            analyzPacket(cmd, dlen, Data);
                            cmd = 0;
                            dlen = 0;
                            PacketReady = false;
                        }
                    }
                    a++;
                } while (sp1.BytesToRead > 0 && sp1.IsOpen == true);
                rd = 1;
            }
            catch (Exception)
            { rd = 0; }
            return rd;
        }




        public void updateParameter (int oso, string value)
        {
        }

        /// <summary>
        /// Dispatches on the command byte. Multi-byte values are big-endian unless noted. Several
        /// branches reverse bytes of dat in place, so the buffer is altered after decoding.
        /// </summary>
        public static void analyzPacket(byte c, int l, byte[] dat)
        {
            long osoaa;
            int ints;
            UInt32 uints;
            Int16 int16s;
            float sn;
            // Scratch buffer used to reverse big-endian values into the order BitConverter reads
            // on a little-endian host.
            byte[] ba = new byte[31];
            int i;
            // Whenever the wall-clock second differs from the last one seen, the packets counted
            // since then become RxPacketRate and the count restarts.
            if (DateTime.Now.Second != oldS)
            {
                RxPacketRate = cnt;
                cnt = 0;
                oldS = DateTime.Now.Second;
            }

            switch ((myCMD)c)
            {
                case (myCMD.DeviceStarted):
                    string s;
                    // The payload needs at least 6 bytes. dat[0] selects the start-up cause text,
                    // and bytes 2-3 and 4-5 are stored as big-endian integers in the parameters at
                    // offsets 29999 and 29995.
                    if (dat.Length < 6) break;
                    if (dat[0] == 0x6E ) s = "WDT ";
                    else if (dat[0] == 0x64) s = "Power ON";
                    else if (dat[0] == 0x78) s = "Ext ";
                    else if (dat[0] == 0x82) s = " -else- ";
                    else if (dat[0] == 0x8c) s = " -reInit- ";
                    else s = dat[0].ToString();
                    
                    ints = dat[2] * 256 + dat[3];
                    clsPar pp = clsELNEBEX4par.parCollection.Where(x => x.offset == 29999).FirstOrDefault();
                    pp.value = ints;
                    clsELNEBEX4par.ParameterUpdated(pp);
                    ints = dat[4] * 256 + dat[5];
                    clsPar pp1 = clsELNEBEX4par.parCollection.Where(x => x.offset == 29995).FirstOrDefault();
                    pp1.value = ints;
                    clsELNEBEX4par.ParameterUpdated(pp1);

                    if (l > 6 && dat.Length >= 10)
                    {
                        clsPar pp2 = clsELNEBEX4par.parCollection.Where(x => x.offset == 29998).FirstOrDefault();
                        // Bytes 6-7 are divided by 1000, e.g. 0x0C 0x80 = 3200 becomes 3.2. These
                        // offsets lie above 29900, which ReadEE_data never requests, so they are
                        // filled only from this packet.
                        pp2.value = (float)((dat[6] * 256 + dat[7]) / 1000.0);
                        clsELNEBEX4par.ParameterUpdated(pp2);

                        clsPar pp3 = clsELNEBEX4par.parCollection.Where(x => x.offset == 29997).FirstOrDefault();
                        pp3.value = dat[9];
                        clsELNEBEX4par.ParameterUpdated(pp3);

                        clsPar pp4 = clsELNEBEX4par.parCollection.Where(x => x.offset == 29996).FirstOrDefault();
                        // The character 'L' in dat[8] selects "LITE"; any other value gives
                        // "FULL".
                        pp4.svalue = (dat[8] == 'L') ? "LITE" : "FULL";
                        clsELNEBEX4par.ParameterUpdated(pp4);

                    }
                    SaveMessageToFile(" ********   Device Started: " + s + " ***********");
                    
                    break;
                case (myCMD.DataReturn):
                    updateData(dat);
                    break;

                case (myCMD.ReadEEreturn):
                    if (dat.Length < 2) break;
                    // The echoed address is little-endian (low byte first), matching the order
                    // ReadEE_data sends it, while the value that follows is big-endian. textLen is
                    // the payload length after the two address bytes.
                    osoaa = dat[1] * 256 + dat[0];
                    int textLen = l - 2;
                    long index = 1; // start from 1 because 0 is dummy
                    try
                    {
                        // Only the first pending entry with this offset is used. The break right
                        // after Remove is required, because removing from a collection invalidates
                        // the foreach enumerator.
                        foreach (clsEEdata ed in eeCollection)
                        {
                            if (ed.offset == osoaa)
                            {
                                switch (ed.parType)
                                {
                                    case eeType.U8:
                                        setEEdata(ed.obj, dat[2], osoaa, ed);
                                        break;
                                    // Big-endian: dat[2] is the high byte, e.g. 0x01 0x2C gives
                                    // 300.
                                    case eeType.U16:

                                        ints = dat[2];
                                        ints *= 256;
                                        ints += dat[3];
                                        setEEdata(ed.obj, ints, osoaa, ed);

                                        break;
                                    // The two bytes are swapped into ba so that BitConverter reads
                                    // them as a signed value on a little-endian host; the same
                                    // reversal is used for the 4-byte types below.
                                    case eeType.S16:
                                        ba[0] = dat[2 + 1];
                                        ba[1] = dat[2];
                                        int16s = BitConverter.ToInt16(ba, 0);
                                        setEEdata(ed.obj, int16s, osoaa, ed);
                                        break;
                                    case eeType.U32:
                                        ba[0] = dat[2 + 3];
                                        ba[1] = dat[2 + 2];
                                        ba[2] = dat[2 + 1];
                                        ba[3] = dat[2];
                                        ints = (int)BitConverter.ToUInt32(ba, 0);
                                        setEEdata(ed.obj, ints, osoaa, ed);

                                        break;
                                    case eeType.S32:
                                        ba[0] = dat[2 + 3];
                                        ba[1] = dat[2 + 2];
                                        ba[2] = dat[2 + 1];
                                        ba[3] = dat[2];
                                        ints = BitConverter.ToInt32(ba, 0);
                                        setEEdata(ed.obj, ints, osoaa, ed);

                                        break;
                                    case eeType.SNG:

                                        ba[0] = dat[2 + 3];
                                        ba[1] = dat[2 + 2];
                                        ba[2] = dat[2 + 1];
                                        ba[3] = dat[2 + 0];
                                        sn = BitConverter.ToSingle(ba, 0);
                                        setEEdata(ed.obj, sn, osoaa, ed);

                                        break;
                                    // The loop stops at the first zero byte because textLen
                                    // shrinks past i. Example: l = 7 with 'A', 'B', 0 after the
                                    // address sets textLen to 2 and yields "AB".
                                    case eeType.arr:
                                        for (i = 2; i <= textLen; i++)
                                        {
                                            if (dat[i] == 0) { textLen = i - 2; }
                                        }
                                        s = System.Text.Encoding.Default.GetString(dat, 2, textLen);
                                        setEEdata(ed.obj, s, osoaa, ed);
                                        break;
                                }
                                // Each matched entry is removed after decoding, so a repeated
                                // reply for the same address finds no entry unless a new read was
                                // queued.
                                eeCollection.Remove(ed);
                                break;
                            }
                            index++;
                        }
                    }
                    catch (Exception ex)
                    {
                        // A short payload or a failing setEEdata lands here; the pending entry is
                        // removed anyway so it does not match a later reply.
                        log.Error("ReadEEreturn " + osoaa.ToString() + ": " + ex.Message);
                        eeCollection.Remove(eeCollection.FirstOrDefault(x => x.offset == osoaa));
                    }


                    
                    // A 4-byte payload, meaning address plus one 16-bit value, is also passed on
                    // to ReadEE_16bit with the value read big-endian.
                    if (l == 4 && dat.Length >= 4)
                    {
                        {
                            ints = dat[2];
                            ints *= 256;
                            ints += dat[3];
                            ReadEE_16bit(osoaa, ints, true);
                        }
                    }
                    break;
                case (myCMD.debugProtocol):
                    byte z = 0;
                    osoaa = 0;
                    // Walks big-endian 16-bit pairs, bounded by both the declared length and the
                    // buffer, so an odd trailing byte is skipped.
                    for (; osoaa + 1 < Math.Min(l, dat.Length); osoaa += 2)
                    {
                        z++;
                        ints = dat[osoaa];
                        ints *= 256;
                        ints += dat[osoaa + 1];
                    }
                    break;
                case (myCMD.InjMapReturn):
                    //raw data response is 16 bit integers as byte array. clear...
                    {
                        // rawdata is the parser's own buffer, which newCommCheck refills in place
                        // when the next packet has the same length; a handler that keeps it must
                        // copy it.
                        MAPEventArgs mapEve = new MAPEventArgs();
                        mapEve.rawdata = dat;
                        MyGlobalMapEvent.FireMAPEvent(mapEve);
                    }
                    break;
                case (myCMD.PIDActualsreturn): // PID REQUEST RETURN
                    // Needs 20 bytes; bytes 0-3 are not read. Four big-endian floats at 4, 8, 12
                    // and 16 are reversed in place and read; the setpoint at 20 and the output at
                    // 24 are read only when the packet is long enough.
                    if (dat.Length < 20) break;
                    Array.Reverse(dat, 4, 4);
                    sn = BitConverter.ToSingle(dat, 4);
                    clsELNEBEX4data.setRawData("PID_P", sn);
                    Array.Reverse(dat, 8, 4);           
                   sn = BitConverter.ToSingle(dat, 8);
                    clsELNEBEX4data.setRawData("PID_I", sn);
                    Array.Reverse(dat, 12, 4);
                    sn = BitConverter.ToSingle(dat, 12);
                    clsELNEBEX4data.setRawData("PID_D", sn);
                    Array.Reverse(dat, 16, 4);
                    sn = BitConverter.ToSingle(dat, 16);
                    clsELNEBEX4data.setRawData("PID_V", sn);
                    if (l > 20 && dat.Length >= 24)
                    {
                        Array.Reverse(dat, 20, 4);
                        sn = BitConverter.ToSingle(dat, 20);
                        clsELNEBEX4data.setRawData("PID_Setpoint", sn);
                    }
                    if (l > 24 && dat.Length >= 28)
                    {
                        Array.Reverse(dat, 24, 4);
                        sn = BitConverter.ToSingle(dat, 24);
                        clsELNEBEX4data.setRawData("PID_Out", sn);
                    }
                    break;
                case (myCMD.IgnitionDebug):
                    // Only the code byte dat[0] picks the logged text; the big-endian words from
                    // bytes 1-2 and 3-4 stay local.
                    if (dat.Length < 5) break;
                    ints = dat[1];
                    ints *= 256;
                    ints += dat[2];   // rpm*10

                    uints = dat[3];
                    uints *= 256;
                    uints += dat[4];  // time
                    if (dat[0] == 0x49)// "I")
                    {
                        SaveMessageToFile("IgnSparkErr  ");
                    }
                    else if (dat[0] == 0x69)// "i")     | 0x40
                    {
                        SaveMessageToFile("IgnChargeErr  ");
                    }
                    else if (dat[0] == 0x46) // F
                    {
                        SaveMessageToFile("InjCloseErr  ");
                    }
                    else if (dat[0] == 0x66) // f
                    {
                        SaveMessageToFile("InjOpenErr  ");
                    }
                    else if (dat[0] == 0x74) // t trigger
                    {
                        SaveMessageToFile("TriggErr  ");
                    }
                    else
                    {
                        SaveMessageToFile(" Error (rpm ");
                    }
                    break;
                case (myCMD.CounterReturn):
                    // Reads a big-endian 16-bit value from bytes 0-1 and a big-endian 32-bit value
                    // from bytes 2-5; both stay local.
                    if (dat.Length < 6) break;
                    ints = dat[0];
                    ints *= 256;
                    ints += dat[1];
                    Array.Reverse(dat, 2, 4);
                    uints = BitConverter.ToUInt32(dat, 2);
                    break;
                case (myCMD.ScopeReturn):
                    // Expects 51 samples of 4 bytes, 204 in all: a big-endian 16-bit value
                    // followed by a big-endian 16-bit tick count.
                    if (dat.Length < 51 * 4) break;
                    string[] lines = new string[51];

                    ScopeEventArgs eve = new ScopeEventArgs();
                    eve.timeArray = new double[51];
                    eve.valueArray = new double[51];
                    for (int a = 0; a < 51; a++)
                    {
                        ints = dat[a * 4];
                        ints = ints * 256 + dat[1 + a * 4];
                        uints = dat[2 + a * 4];
                        uints = uints * 256 + dat[3 + a * 4];
                        // Zero-valued samples are skipped, leaving their line and array slots
                        // empty.
                        if (ints != 0)
                        {
                            CurTicksOld = CurTicks;
                            // Tick deltas carry over between packets through the static CurTicks,
                            // and a wrap adds 65535. Example: previous 65000 and new 500 give 500
                            // + 65535 - 65000 = 1035. Equal ticks give a delta of 65535.
                            if (uints > CurTicks)
                            {
                                CurTicksDT = uints - CurTicks;
                            }
                            else
                            {
                                CurTicksDT = uints + 65535 - CurTicks;
                            }
                            CurTicks = uints;

                            // dtTrig is the tick delta divided by 2062500.0; e.g. 1035 gives about
                            // 0.000502.
                            dtTrig = CurTicksDT / 2062500.0;

                            for (int i2 = 0; i2 < 1000; i2++)
                            {
                                if (500*dtTrig < i2)
                                {
                                    break;
                                }
                            }
                            lines[a] = ints.ToString() + "  " + dtTrig.ToString() + " " + CurTicksDT.ToString();
                            eve.valueArray[a] = ints;
                            eve.timeArray[a] = CurTicksDT;
                        }
                    }
                    //Write the string to a file.
                    System.IO.File.AppendAllLines("Scope_" + DateTime.Now.ToString("HHmm") + ".log", lines);
                    // The lines were appended just before to a file named by the current hour and
                    // minute in the working directory, so every scope packet in the same minute
                    // goes into one file.
                    MyGlobalEvent.FireScopeEvent(eve);
                    break;

                case (myCMD.MessageResp):
                    if (dat.Length < 20) break;
                    // Concatenates the decimal values of the first 20 bytes with no separator; a
                    // zero first byte becomes "F".
                    string ss = "";
                    for (i = 0; i < 20; i++)
                    {
                        if ((i == 0) && (dat[i] == 0)) ss = "F";
                        else ss += dat[i].ToString();
                    }
                    break;

            }
        }

            /// <summary>
            /// Looks up the parameter by offset and stores the value according to that parameter's
            /// valType rather than the pending entry's parType, then raises the parameter event
            /// carrying both.
            /// </summary>
            private static void setEEdata(object o, object dat, long oso, clsEEdata d)
        {
            // A global message dealt with in the form
            ParamEventArgs e = new ParamEventArgs();
            e.eeData = d;
            e.eePar = clsELNEBEX4par.parCollection.Where(x => x.offset == oso).FirstOrDefault();
            // (float)dat is an unboxing cast and needs a boxed float. A pending entry read as any
            // other type for an SNG parameter throws InvalidCastException, which analyzPacket's
            // catch logs.
            if (e.eePar.valType == eeType.SNG)
                e.eePar.value = (float)dat;
            else if (e.eePar.valType == eeType.arr)
                e.eePar.svalue = (string)dat;
            else 
                e.eePar.value = Convert.ToInt32(dat);

            MyGlobalEvent.FireMyParamEvent(e);
        
    }

        static readonly ILog log =
        LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Packets per second, taken from cnt each time the wall-clock second changes.
        /// </summary>
        public static double RxPacketRate = 0;
        static int oldS = 0;
        /// <summary>
        /// updateData writes table[b] and table[16 + b] with b from a 4-bit nibble, so only indices
        /// 0-31 are used.
        /// </summary>
        private static readonly uint[] table = new uint[61];

        // trigger info

    
        private static long CurTicks;
        /// <summary>
        /// Scope tick tracking is static and persists across packets and instances.
        /// </summary>
        private static long CurTicksOld;
        private static long CurTicksDT;
        private static long camCrankVal;
        private static double dtTrig;
        private static long CrankScopeOld;
        private static long CamScopeOld;
        private static long TicksOld;

        private static void ReadEE_16bit(long oso, int Data, bool returnMessage )
        {
            
        }

        static long camCrankValOld;
        static double dtTrigOld;

        /// <summary>
        /// Goes through log4net at Info level with a millisecond timestamp; where it ends up
        /// depends on the log4net configuration.
        /// </summary>
        private static void SaveMessageToFile(string s)
        {
            log.Info(DateTime.Now.ToString("HH:mm:ss,fff")+ " " + s);
        }

        // read specific, returned parameter updated to form
        public void ReadEE_data(int osote, object obj, eeType typ, Boolean paluu)
        {
            // A size of 0 means an arr read asks for zero bytes; fixed-size types ignore the size.
            ReadEE_data(osote, obj, typ, paluu, 0);
        }
        // read update parameter
        public void ReadEE_data(int osote, object obj, eeType typ, Boolean paluu, int size)
        {
            // Offsets above 29900 are ignored without a request. The pending entry is queued
            // before the send so the reply can be matched, and it stays queued even when the port
            // is closed and nothing is sent.
            clsEEdata ed = new clsEEdata();
            ed.obj = obj;

            if (osote > 29900)
            {
                return;
            }
            try
            {
                ed.offset = osote;
                ed.parType = typ;
              
                // Bytes requested per type; for arr the caller's size is used as given.
                int size4read = 0;
                switch (typ)
                {
                    case eeType.U8: size4read = 1; break;
                    case eeType.U16: size4read = 2; break;
                    case eeType.S16: size4read = 2; break;
                    case eeType.U32: size4read = 4; break;
                    case eeType.S32: size4read = 4; break;
                    case eeType.SNG: size4read = 4; break;
                    case eeType.arr: size4read = size; break;
                }
                ed.timestamp = DateTime.Now;
                ed.Req_timestamp = 100;
                ed.ReqCount = 3;
                eeCollection.Add(ed);

                {
                    byte[] byteOso;
                    byte[] byteLen;
                    byte[] tempData = new byte[4];
                    // The offset is sent as two bytes in machine order (low first on a
                    // little-endian host), then the size the same way. Example: offset 300, U16
                    // gives 0x2C 0x01 0x02 0x00. Offsets up to 29900 fit in a short.
                    byteOso = BitConverter.GetBytes((short)osote);
                    byteLen = BitConverter.GetBytes((short)size4read);
                    tempData[0] = byteOso[0];
                    tempData[1] = byteOso[1];
                    tempData[2] = byteLen[0];
                    tempData[3] = byteLen[1];
                    sendElnebex4ComPacket((byte)myCMD.ReadEE, tempData, 4);

                }
                // Blocks the calling thread 5 ms after each request, so a run of reads is spaced
                // at least that far apart.
                Thread.Sleep(5);
            }
            catch (Exception ex)
            {
                log.Error("ReadEE_data " + ex.Message);
            }
        }

        public void WriteEE_data(clsPar p, object obj, Boolean paluu)
        {
            // Uses the parameter's own length as the size, which matters only for arr values.
            WriteEE_data(p, obj, paluu, (int)p.len);
        }
    
        //Write parameter
        public void WriteEE_data(clsPar p, object obj, Boolean paluu, int size)
        {
            // Turns a control's value into a number or text, encodes it big-endian after a 4-byte
            // header and sends WriteEE. Values out of range for the target type make Convert throw
            // OverflowException, which is not caught here.
            clsEEdata ed = new clsEEdata();
            int  osolen = 0;
            byte[] tempData = new byte[201];
            byte[] data = new byte[201];
            double dat;
            float val = 1;
            if (obj is TextBox)
            {
                if (((TextBox)obj).Text == "") return;
                dat = p.scale;
                if(p.valType == eeType.arr)
                {
                    obj = ((TextBox)obj).Text;
                }
                else {
                    ((TextBox)obj).Text = ((TextBox)obj).Text.Replace(',', '.');
                    // Commas become dots and the TextBox itself is updated; the parsed value is
                    // divided by p.scale. Example: "12,5" with scale 0.1 gives 125.
                    obj = Single.Parse(((TextBox)obj).Text, System.Globalization.CultureInfo.InvariantCulture) / dat;
                }
            }
            else if (obj is ComboBox)
            {
                // Empty text or no selection returns without sending. Any other control type is
                // logged and passed on unconverted.
                if (((ComboBox)obj).SelectedIndex == -1) return;
                obj = ((ComboBox)obj).SelectedIndex;
            }
            else if (obj is Label)
            {
                if (((Label)obj).Text == "") return;
                obj = ((Label)obj).Text;
            }
                
            else if (obj is CheckBox)
            {
                obj = ((CheckBox)obj).Checked ? 1 : 0;
            }
            else
                log.Error("ERROR WriteEE_data");
            //******************************************************
            switch (p.valType)
            {
                case eeType.U8:
                    osolen = 1;
                    data[4] = Convert.ToByte(obj);
                    val = data[4];
                    break;
                // Convert rounds fractional values to the nearest integer, with ties to even,
                // before the big-endian bytes are stored at data[4..].
                case eeType.U16:
                    osolen = 2;
                    UInt16 tempsmall = Convert.ToUInt16(obj);
                    tempData = BitConverter.GetBytes(tempsmall);
                    data[4] = tempData[1];
                    data[5] = tempData[0];
                    val = tempsmall;
                    break;
                case eeType.S16:
                    osolen = 2;
                    Int16 tempInt16 = Convert.ToInt16(obj);
                    tempData = BitConverter.GetBytes(tempInt16);
                    data[4] = tempData[1];
                    data[5] = tempData[0];
                    val = tempInt16;
                    break;
                case eeType.U32:
                    osolen = 4;
                    UInt32 tempLong = Convert.ToUInt32(obj);
                    tempData = BitConverter.GetBytes(tempLong);
                    data[4] = tempData[3];
                    data[5] = tempData[2];
                    data[6] = tempData[1];
                    data[7] = tempData[0];
                    val = tempLong;
                    break;
                case eeType.S32:
                    osolen = 4;
                    Int32 tempLong2 = Convert.ToInt32(obj);
                    tempData = BitConverter.GetBytes(tempLong2);
                    data[4] = tempData[3];
                    data[5] = tempData[2];
                    data[6] = tempData[1];
                    data[7] = tempData[0];
                    val = tempLong2;
                    break;
                case eeType.SNG:
                    float tempFloat = Convert.ToSingle(obj);
                    tempData = BitConverter.GetBytes(tempFloat);
                    data[4] = tempData[3];
                    data[5] = tempData[2];
                    data[6] = tempData[1];
                    data[7] = tempData[0];
                    osolen = 4;
                    val = tempFloat;
                    break;
                case eeType.arr:
                    string s = obj.ToString();
                    byte[] arr = System.Text.Encoding.ASCII.GetBytes(s);
                    // Text is cut to the smallest of size, 99 and its length, then
                    // zero-terminated. Example: "ABC" with size 10 gives 3 bytes plus 0, osolen 4
                    // and a packet length of 8.
                    int len = Math.Min(Math.Min(size, 99), s.Length);
                    for(int i =0; i < len; i++)
                    {
                        data[4 + i] = arr[i];
                    }
                    data[4+len] = 0; // make sure null terminated
                    osolen = len+1;
                    break;

            }
            // Every write is logged at Error level, with the value shown as a float.
            log.Error("EEWrite "+ p.offset.ToString()+" "+ osolen.ToString()+" "+val.ToString());
            //********************************************
            byte[] byteOso;
            // The header takes the first two bytes of the offset and of osolen in machine order,
            // low then high on a little-endian host, the same order ReadEE_data uses.
            byteOso = BitConverter.GetBytes(p.offset);
            data[0] = byteOso[0];
            data[1] = byteOso[1];
            byte[] byteLen;
            byteLen = BitConverter.GetBytes(osolen);
            data[2] = byteLen[0];
            data[3] = byteLen[1];
            sendElnebex4ComPacket((byte)myCMD.WriteEE, data, 4+osolen);
        }



        /// <summary>
        /// Decodes a DataReturn payload into raw-data slots. Any short buffer or missing lookup
        /// throws, is logged below and leaves the slots set so far updated. Byte reversals change
        /// the buffer in place.
        /// </summary>
        private static void updateData(byte[] Data)
        {
            try
            {
                  Byte[] bb = new Byte[4];
                int ints;
                Int16 int16s;

                // Big-endian pair: bytes 0x12 0x34 become bb {0x34, 0x12, 0, 0}, read as 4660.
                bb[0] = Data[1];
                bb[1] = Data[0];
                bb[2] = 0;
                bb[3] = 0;
                ints = BitConverter.ToUInt16(bb, 0);
                clsELNEBEX4data.setRawData(0, ints);
                bb[0] = Data[3];
                bb[1] = Data[2];
                bb[2] = 0;
                bb[3] = 0;
                ints = BitConverter.ToUInt16(bb, 0);
                clsELNEBEX4data.setRawData(4, ints);
                // Slot 5 gets Data[6] halved with integer division, and slot 21 gets Data[10] +
                // Data[9] * 32.
                clsELNEBEX4data.setRawData(5, Data[6] / 2);

                bb[0] = Data[8];
                bb[1] = Data[7];
                bb[2] = 0;
                bb[3] = 0;
                ints = BitConverter.ToUInt16(bb, 0);
                clsELNEBEX4data.setRawData(6, ints);

                clsELNEBEX4data.setRawData(21, Data[10] + Data[9] * 32);
                bb[0] = Data[20];
                bb[1] = Data[19];
                bb[2] = 0;
                bb[3] = 0;
                ints = BitConverter.ToUInt16(bb, 0);
                clsELNEBEX4data.setRawData(7, ints);

                Array.Reverse(Data, 11,2);
                ints = BitConverter.ToUInt16(Data, 11);
                clsELNEBEX4data.setRawData(22, ints);

                clsELNEBEX4data.setRawData(8, Data[13]);
                clsELNEBEX4data.setRawData(9, Data[14]);

                Array.Reverse(Data, 15, 2);
                ints = BitConverter.ToUInt16(Data, 15);
                clsELNEBEX4data.setRawData(24, ints);

                Array.Reverse(Data, 17, 2);
                ints = BitConverter.ToUInt16(Data, 17);

                clsELNEBEX4data.setRawData(18, ints);

                Array.Reverse(Data, 21, 2);
                ints = BitConverter.ToUInt16(Data, 21);
                clsELNEBEX4data.setRawData(14, ints);

                Array.Reverse(Data, 23, 2);
                int16s = BitConverter.ToInt16(Data, 23);
                clsELNEBEX4data.setRawData(11, int16s);

                Array.Reverse(Data, 25, 2);
                int16s = BitConverter.ToInt16(Data, 25);
                clsELNEBEX4data.setRawData(15, int16s);

                Array.Reverse(Data, 27, 2);
                // After the reversal, Data[28] holds the original high byte: its top nibble is a
                // channel number and the low 12 bits are the value. Example: 0x3A 0xBC gives value
                // 0xABC = 2748 and b = 3, so table[19] is set and so is slot 27.
                ints = BitConverter.ToUInt16(Data, 27) & 0xFFF;
                int b = (Data[28] & 0xF0) / 16;

                table[16 + b] = (uint)ints;
                if (b > 2) clsELNEBEX4data.setRawData(24 + b, ints);


                Array.Reverse(Data, 29, 2);
                ints = BitConverter.ToUInt16(Data, 29) & 0xFFF;
                clsELNEBEX4data.setRawData(15, int16s);

                // The second channel uses the same layout. Its nibble is mapped to a slot number,
                // and nibbles 3, 4, 5, 10 and 12 return early, which skips the data event and
                // checkDataLog for that packet.
                b = (Data[30] & 0xF0) / 16;
                table[b] = (uint)ints;
                if (b == 0) b = 10;
                else if (b == 1) b = 20;
                else if (b == 14) b = 1;
                else if (b == 15) b = 2;
                else if (b == 13) b = 12;
                else if (b == 8) b = 13;
                else if (b == 6) b = 18;
                else if (b == 9) b = 25;
                else if (b == 11) b = 26;
                else if (b == 2) b = 23;
                else if (b == 7) b = 3;
                else return;

                clsELNEBEX4data.setRawData(b, ints);
                // Each field is looked up by index or name; a missing entry makes FirstOrDefault
                // return null, and the resulting exception is logged so no event fires.
                MyGlobalEvent.FireDataEvent(new DataEventArgs
                {
                    kartta = (int)clsELNEBEX4data.datas.Where(xx => xx.index == 21).FirstOrDefault().value,
                    MAP = (float)clsELNEBEX4data.datas.Where(xx => xx.name== "MAP").FirstOrDefault().value,
                    THROTTLE = (float)clsELNEBEX4data.datas.Where(xx => xx.name== "Throttle").FirstOrDefault().value,
                    RPM = (int)clsELNEBEX4data.datas.Where(xx => xx.name== "RPM").FirstOrDefault().value,
                    Afr = (float)clsELNEBEX4data.datas.Where(xx => xx.name== "Lambda").FirstOrDefault().value,
                    timestamp = DateTime.Now
                });

                clsELNEBEX4data.checkDataLog();

            }
            catch (Exception eee)
            {
                log.Error("updateData: " + eee.Message);
            }
        }


        /// <summary>
        /// A byte, so an unchecked ++ wraps after 255 packets.
        /// </summary>
        private static Byte cnt = 0;

        /// <summary>
        /// Static and sent on every PID tick, so PIDrequests can change it while polling is
        /// running.
        /// </summary>
        private static byte pidReqIndex = 1;

        /// <summary>
        /// Created when the type initialises, and stays alive as a static field for the life of the
        /// process.
        /// </summary>
        private static System.Threading.Timer tim = new System.Threading.Timer(tmrThreadingTimer_TimerCallback, null, 1000, 100);

        private void TimerPID_Tick(object sender, EventArgs e)
        {
            byte[] pidack = new byte[5];
            pidack[0] = pidReqIndex;
            // Sends command 112 with a 2-byte payload of the index and 0. With index 5, the
            // checksum is 112 + 0 + 2 + 5 + 0 = 119.
            sendElnebex4ComPacket(112, pidack, 2);
        }

        /// <summary>
        /// The index takes effect on the next tick, and enabling an already running timer changes
        /// nothing else.
        /// </summary>
        public void PIDrequests(bool enable, byte index)
        {
            pidReqIndex = index;

            if (enable == false)
            {
                timerPIDreq.Enabled = false;
            }
            else
            {
                timerPIDreq.Enabled = true;
            }
        }
    }
}
