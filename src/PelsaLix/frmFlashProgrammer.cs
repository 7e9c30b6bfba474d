/*
 * Flashes an SREC firmware file to a device over a serial port with a small state machine kept in
 * ProgramState (0 idle, 1 sending 'i' and waiting for '>', 2 sending 0x66 and waiting for '_', 3
 * streaming the file). Bytes received on the port are copied by StartSerialReading's read loop,
 * marshalled to the UI thread, and fed to RaiseAppSerialDataEvent, which echoes them to txtBuffer
 * and moves ProgramState forward. Timers do the sending: timerSend_i and timer1 send the handshake
 * bytes, timerSendFile loads the lines, and timer1 with timer2 sends one line per '.'
 * acknowledgement. timerReset and timerDotNotReceived put the state back to 0 when the device does
 * not answer in time. The auto-flash path first sends a framed command at 115200 baud, then
 * reconnects at 57600 and starts the same sequence.
 */
using System;
using System.Data;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace PelsaLix
{
    public partial class frmFlashProgrammer : Form
    {
        /// <summary>
        /// Path of the chosen SREC file; an empty string means none is chosen, and programming
        /// refuses to start.
        /// </summary>
        private string sFilename = "";
        private string myTitle = "";
        /// <summary>
        /// Current step of the flashing sequence, 0 to 4; it is also used as an index into
        /// stateDesc, so a new state needs a new entry there.
        /// </summary>
        private long ProgramState = 0;
        /// <summary>
        /// Countdown in seconds for the restart wait; timerReset lowers it once per second, and
        /// timerSend_i stops sending 'i' when it reaches 0.
        /// </summary>
        private long maxTime = 0;

        private string AppTitle = "TorleRa4 ECU Flash Programmer ";
        /// <summary>
        /// Set when the device sends '.', which allows the next SREC line to go out; timer2_Tick
        /// clears it after each line is written.
        /// </summary>
        private bool dotReceived = false;


        /// <summary>
        /// Labels shown by timer1 in lblState; the entry at position ProgramState is shown.
        /// </summary>
        private string[] stateDesc = { "Idle", "Send i", " send f", " Send File", "File Sent" };
        /// <summary>
        /// True until timer1 has sent 0x66 once in state 2; each byte received in state 1 sets it
        /// back to true.
        /// </summary>
        private bool bFnotSent = true;
        private double progres;
        // Programmer protocol definition
        long pPlace = 0;
        byte cmd = 0;
        int lopetus = 0;
        int datalen = 0;
        byte[] Data;
        bool PacketReady = false;
        byte[] tempData = new byte[8 * 25 + 1];
        private string[] lines;
        // line countin values
        private long maxCount = 0;
        /// <summary>
        /// Index of the next SREC line to send, and the number already sent.
        /// </summary>
        private int lnCount = 0;
        public frmFlashProgrammer(string selectedPort)
        {
            InitializeComponent();
            // Gathering available COM-ports.
            foreach (string s in SerialPort.GetPortNames().OrderBy(name => name))
            {
                comboPorts.Items.Add(s);
                if (s == selectedPort)
                {
                    comboPorts.SelectedItem = s;
                }
            }
            txtBuffer.Text = "RECEIVE\n";
        }

        private void btnFile_Click(object sender, EventArgs e)
        {
            // Open dialog to select srec-file
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Title = "Browse SREC Files";
            dlg.Filter = "srec files (*.srec)|*.srec";
            dlg.FilterIndex = 1;
            dlg.CheckFileExists = true;
            dlg.CheckPathExists = true;
            // The dialog result is not checked; a cancelled dialog leaves FileName empty, so the
            // test below skips the update.
            dlg.ShowDialog();
            // Check if selected file exist:
            if (dlg.CheckFileExists && dlg.FileName != "")
            {
                sFilename = dlg.FileName;
                lblFile.Text = dlg.SafeFileName;
                if (serialPort1.IsOpen)
                {
                    // Program needs an open port, so it is enabled only when the port is already
                    // open. Auto-flash opens its own connection, so it is enabled either way.
                    btnProg.Enabled = true;
                }
                btnAutoFlash.Enabled = true;
            }
        }
        /// <summary>
        /// Flushes and disposes the base stream before closing. With the port closed, the read loop
        /// in StartSerialReading issues no further read.
        /// </summary>
        private void Disconnect()
        {
            if (serialPort1.IsOpen)
            {
                //Flush input and output serial buffers
                serialPort1.BaseStream.Flush();
                serialPort1.BaseStream.Dispose();
                serialPort1.Close();
            }
          }
        private void btnConnect_Click(object sender, EventArgs e)
        {
            // Toggle connection:
            ProgramState = 0;
            maxTime = 0;
            try
            {
                // Opens at 57600 8N1 with 500 ms timeouts if the port is closed and a port is
                // chosen. Otherwise it closes the port, which includes pressing Connect with no
                // port selected while the port is already closed.
                if (!serialPort1.IsOpen && comboPorts.SelectedItem != null)
                {
                    serialPort1.PortName = comboPorts.SelectedItem.ToString();
                    serialPort1.BaudRate = 57600;
                    serialPort1.Parity = Parity.None;
                    serialPort1.DataBits = 8;
                    serialPort1.StopBits = StopBits.One;
                    serialPort1.Handshake = Handshake.None;
                    serialPort1.ReadTimeout = 500;
                    serialPort1.WriteTimeout = 500;
                    serialPort1.Open();
                    if (serialPort1.IsOpen)
                    {   StartSerialReading();}
                }
                else 
                {
                    serialPort1.BaseStream.Flush();
                    serialPort1.BaseStream.Dispose();
                    serialPort1.Close();
                }
                // If Open throws, the exception is swallowed before these lines, so the labels
                // keep their earlier text.
                lblStatusConnected.Text = (serialPort1.IsOpen) ? "Connected" : "Disconnected";
                btnConnect.Text = (serialPort1.IsOpen) ? "Disconnect" : "Connect";
            }
            catch (Exception)
            {
            }// Catch exception;
        }

        /// <summary>
        /// Reopens the selected port at 115200 baud. Returns 1 if the port ends up open, 0 if no
        /// port is selected, and -1 if opening throws. No read loop is started on this connection.
        /// </summary>
        private int Connect115200()
        {
            try
            {
                if (serialPort1.IsOpen)
                {
                    serialPort1.Close();
                }
                if (comboPorts.SelectedItem != null)
                {
                    serialPort1.PortName = comboPorts.SelectedItem.ToString();
                    serialPort1.BaudRate = 115200;
                    serialPort1.Parity = Parity.None;
                    serialPort1.DataBits = 8;
                    serialPort1.StopBits = StopBits.One;
                    serialPort1.Handshake = Handshake.None;
                    serialPort1.ReadTimeout = 500;
                    serialPort1.WriteTimeout = 500;
                    serialPort1.Open();
                }
                lblStatusConnected.Text = (serialPort1.IsOpen) ? "Connected" : "Disconnected";
                btnConnect.Text = (serialPort1.IsOpen) ? "Disconnect" : "Connect";
                if (serialPort1.IsOpen)
                {
                    return 1;
                }
            }
            catch (Exception)
            {
                return (-1);
            }// End Catch
            return 0;
        }

      

        private void btnProg_Click(object sender, EventArgs e)
        {
            // Without a file or an open port the button is disabled and the state is reset to 0.
            if ((sFilename == "") || (!serialPort1.IsOpen))
            {
                ProgramState = 0;
                btnProg.Enabled = false;

                return;
            }// No comport or srec file selected, abort send:
            // A press while the sequence is running cancels it. Only the dot watchdog is stopped;
            // the other timers check ProgramState and stay inactive while it is 0.
            if (ProgramState != 0)
            {
                // Cancel comm sequence.
                ProgramState = 0;
                timerDotNotReceived.Stop();
                btnProg.Text = "START PROGRAMMING";
                txtBuffer.AppendText(" \nOhjelmointi keskeytetty! Ole hyvä ja ohjelmoi laite uudelleen.");
                txtBuffer.AppendText(" Kytke laitteesta virrat pois ja takasin päälle!");
            }
            else
            {
                btnProg.Enabled = false;
                btnProg.Text = "Waiting restart: " + maxTime.ToString();

                lnCount = 0;
                maxCount = 0;

                // Program comm reset:
                maxTime = 60;
                timerReset.Enabled = true; // Start timer

                ProgramState = 1;
                timerSend_i.Enabled = true;
            }
        }

       /// <summary>
       /// Sends a framed command at 115200 baud, then drops the connection. With the port closed,
       /// btnConnect_Click reopens it at 57600 and starts the read loop, and btnProg_Click then
       /// starts the normal 'i' handshake.
       /// </summary>
       private void btnAutoFlash_Click(object sender, EventArgs e)
        {
            if (Connect115200() != 1)
            {
                return;
            }
            if (serialPort1.IsOpen)
            {
                byte[] packet = new byte[5];
                packet[0] = 0x0B;
                packet[1] = 0x16;
                packet[2] = 0x21;
                packet[3] = 0x2c;
                // Only the first 4 bytes of the 5-byte array go out, because the length argument
                // is 4.
                sendComPacket(0x46, packet, 4);
                Disconnect();
                btnConnect_Click(null, null);
                if (serialPort1.IsOpen)
                {
                    btnProg_Click(null, null);
                }
            }
            



        }

        /// <summary>
        /// Runs on the UI thread through BeginInvoke from the read loop. Each byte is handled under
        /// the current ProgramState, so a state change made partway through a chunk applies to the
        /// rest of that chunk.
        /// </summary>
        private void RaiseAppSerialDataEvent(byte[] Data)
        {
            try
            {
                Int64 x = 0;
                int inp = 0;
                if (serialPort1.IsOpen)
                {   
                    string oneline = "";
                    for (int i = 0; i < Data.Length; i++)
                    {
                        if (i < Data.Length)
                        {
                            // The bytes that cause a change here are '>' in state 1 (boot program
                            // started), '_' in state 2 (start sending the file), and in state 3
                            // '.' (line acknowledged, watchdog restarted) and 'P' (programming
                            // done). Every byte is echoed to txtBuffer.
                            switch (ProgramState)
                            {
                                case 0:
                                    inp = Data[i];
                                    btnProg.Text = "START PROGRAMMING";
                                    if (serialPort1.IsOpen)
                                    {
                                        if (sFilename != "")
                                        {
                                            btnProg.Enabled = true;
                                        }
                                    }
                                    oneline += Convert.ToChar(inp);
                                    txtBuffer.AppendText((Convert.ToChar(inp)).ToString());
                                    break;
                                case 1:
                                    // Keeps the 0x66 send armed, so that timer1 sends it once as
                                    // soon as state 2 is reached.
                                    bFnotSent = true;
                                    inp = Data[i];
                                    oneline += Convert.ToChar(inp);
                                    txtBuffer.AppendText((Convert.ToChar(inp)).ToString());
                                    if (inp == Convert.ToByte('>'))
                                    {
                                        timerSend_i.Stop();
                                        this.Text = (AppTitle) + ", Bootprogram started";
                                        ProgramState = 2;
                                        timerReset.Enabled = false;
                                        btnProg.Text = "CANCEL";
                                        btnProg.Enabled = true;
                                        maxTime = 60;
                                        // From here the device must send a byte within 3000 ms; in
                                        // state 3 each '.' restarts this watchdog.
                                        timerDotNotReceived.Enabled = true;
                                        oneline = "";
                                    }
                                    break;
                                case 2:
                                    inp = Data[i];
                                    if (inp == Convert.ToByte('_'))
                                    {
                                        this.Text = (AppTitle) + ", Sending File" ;
                                        ProgramState = 3;
                                        // The file is loaded on the next timerSendFile tick, 1000
                                        // ms later, unless timer1 loads it first because maxCount
                                        // is still 0.
                                        timerSendFile.Start();
                                        oneline = "";
                                    }
                                    oneline += Convert.ToChar(inp);
                                    txtBuffer.AppendText((Convert.ToChar(inp)).ToString());
                                    break;
                                case 3:
                                    inp = Data[i];
                                    if (inp == Convert.ToByte('.'))
                                    {
                                        dotReceived = true;
                                        timerDotNotReceived.Stop();
                                        // Stop followed by Start restarts the 3000 ms interval
                                        // from now.
                                        timerDotNotReceived.Start();
                                    }
                                    if (inp == Convert.ToByte('P'))
                                    {
                                        this.Text= (AppTitle) + ", PROGRAMMED";
                                        btnProg.Text = "START PROGRAMMING";
                                        ProgramState = 0;
                                        timerDotNotReceived.Enabled = false;
                                        oneline = "";
                                    }
                                    oneline += Convert.ToChar(inp);
                                    txtBuffer.Invoke(new Action(() => { txtBuffer.AppendText(Convert.ToChar(inp).ToString()); }));
                                    
                                    break;
                                case 4:
                                    inp = Data[i];
                                    oneline += Convert.ToChar(inp);
                                    txtBuffer.AppendText(Convert.ToChar(inp).ToString());
                                    break;
                                default:
                                    inp = Data[i];
                                    oneline += Convert.ToChar(inp);
                                    txtBuffer.AppendText(Convert.ToChar(inp).ToString());
                                    break;


                            }
                        }
                        // A line feed (10) ends the line collected in oneline.
                        if (inp == 10)
                        {
                            oneline = "";
                        }
                        x++;
                    }
                
                 }
            }
            catch (Exception)
            {
                txtBuffer.AppendText("ERROR onComm");
            }
        }
        /// <summary>
        /// Writes one byte. BitConverter gives the two bytes of the short in machine order, so on a
        /// little-endian machine the first byte is the value itself. Each call sets the write
        /// timeout to 100 ms, replacing the 500 ms set at connect. Write errors are swallowed.
        /// </summary>
        private void PrintByte(byte value)
        {
            try
            {
                byte[] bValue = BitConverter.GetBytes((short)value);
                serialPort1.WriteTimeout = 100;
                serialPort1.Write(bValue, 0, 1);
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// With invert set, the byte is XORed with 0xFF before sending; for example 0x69 is sent as
        /// 0x96.
        /// </summary>
        public void Send(byte Data, bool invert = false)
        {
            //send data to serial without termination chars

            if (!serialPort1.IsOpen) { return; }
            if (!invert)
            {
                PrintByte(Data);
            }
            else
            {
                PrintByte((byte)(0xFF ^ Data));
            }
        }
    
        /// <summary>
        /// Each 1000 ms tick lowers maxTime by one and shows it, so the wait lasts 60 ticks. After
        /// that, if '&gt;' still has not come in state 1, the sequence falls back to idle, and this
        /// timer always stops itself.
        /// </summary>
        private void timerReset_Tick(object sender, EventArgs e)
        {
            if (maxTime > 0)
            {
                btnProg.Enabled = false;
                maxTime--;
                btnProg.Text = "Waiting restart: " + maxTime.ToString();
            }
            else
            {   if (ProgramState == 1)
                {
                    ProgramState = 0;
                    txtBuffer.AppendText("Restart to bootprogram failled!");
                
                    btnProg.Text = "START PROGRAMMING";
                    btnProg.Enabled = true;

                }
                timerReset.Enabled = false;
            }
        }

        /// <summary>
        /// Runs once per start, because it stops itself first. It reads the whole SREC file into
        /// lines and starts timer2, which sends the first line; if the file cannot be read, the
        /// sequence returns to idle.
        /// </summary>
        private void timerSendFile_Tick(object sender, EventArgs e)
        {
            timerSendFile.Stop(); // Open and read file to data buffer.
            try
            {
                lines = System.IO.File.ReadAllLines(sFilename);
                maxCount = lines.Length;
                timer2.Start();
            }
            catch (Exception)
            {
                ProgramState = 0;
            }
        }

        private void timerSend_i_Tick(object sender, EventArgs e)
        {
                // Sends 'i' every 20 ms while state 1 waits for '>'; receiving '>' stops this
                // timer.
                Send(0x69); // i
            if (maxTime == 0)
            {
                timerSend_i.Enabled = false;
            }
        }

        /// <summary>
        /// Fires when no byte that restarts the watchdog arrives for 3000 ms in states 2 or 3. It
        /// returns to idle, re-enables the button, and shows a modal error.
        /// </summary>
        private void timerDotNotReceived_Tick(object sender, EventArgs e)
        {
            this.Text = "Programming FAILLED";
            ProgramState = 0;
            timerDotNotReceived.Enabled = false;
            btnProg.Text = "START PROGRAMMING";
            btnProg.Enabled = true;

            MessageBox.Show("Error: DOT Timeout", " ERROR", MessageBoxButtons.OK, MessageBoxIcon.Hand);
        }
        /// <summary>
        /// Puts three bytes on the wire: cmd, 0x00, and cmd XOR 0xFF.
        /// </summary>
        public void SendPacket(byte cmd, byte data)
        {
            // Print 3-byte packet
            PrintByte(cmd);
            PrintByte(0x00);
            PrintByte((byte)(0xFF ^ cmd));
        }
        /// <summary>
        /// Frame: cmd, a length byte, the data bytes, then cmd XOR 0xFF. The length is cast to a
        /// byte, so more than 255 bytes wrap around.
        /// </summary>
        public void SendPacket(byte cmd, byte[] data)
        {
            int cnt = 0;
            PrintByte(cmd);
            PrintByte((byte)data.Length);
            for (cnt = 0; cnt < data.Length; cnt++)
            {
                PrintByte(data[cnt]);
            }
            PrintByte((byte)(0xFF ^ cmd));
        }

        /// <summary>
        /// Frame: header 0xbb, cmd, length high byte, length low byte, l data bytes, then the low
        /// byte of the sum of cmd, both length bytes and the data. Example: cmd 0x10, l 2, data 01
        /// 02 gives BB 10 00 02 01 02 15. data must hold at least l bytes.
        /// </summary>
        public void sendComPacket(byte cmd, byte[] data, Int32 l)
        {
            long z = 0;
            if (serialPort1.IsOpen)
            {
                PrintByte(0xbb);        //headerbyte
                PrintByte(cmd);
                z = cmd;
                PrintByte((byte)(l / 256));
                z += ((Int16)(l / 256));
                PrintByte((byte)(l % 256));
                z = z + l % 256;
                for (int i = 0; i < l; i++)
                {
                    PrintByte(data[i]);
                    z += data[i];
                }
                PrintByte((byte)(z % 256));
            }
        }

        /// <summary>
        /// The port is closed before the timers are stopped, so later sends see it as closed and
        /// return without writing.
        /// </summary>
        private void frmFlashProgrammer_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Close serial connection.
            if (serialPort1.IsOpen)
            {
                serialPort1.Close();
            }
            timerDotNotReceived.Stop();
            timerReset.Stop();
            timerSendFile.Stop();
            timerSend_i.Stop();
        }

        /// <summary>
        /// Enabled from the start and ticks every 10 ms: it refreshes the state label, sends 0x66
        /// once on entering state 2, loads the file in state 3 if it has not been loaded, and then
        /// sends a line for each '.'.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            lblState.Text = "State: " + stateDesc[ProgramState];
            if ((ProgramState == 2) && (bFnotSent))
            {
                Send(0x66);
                bFnotSent = false;
            }

            if ((ProgramState == 3) && (maxCount == 0))
            {
                timerSendFile_Tick(null, null);
            }
            // Lines are paced by the unit. Each '.' sets dotReceived, and only then does the next
            // line go out; timer2_Tick clears the flag after every write.
            if ((ProgramState == 3) && (maxCount > 0) && dotReceived)
            {
                timer2_Tick(null, null);
            }
        }

        /// <summary>
        /// Sends the line at lnCount followed by a line feed (0x0A), then clears dotReceived so the
        /// next line waits for the next '.'. Example: with lnCount 37 after the increment and
        /// maxCount 120, 37000/120 is 308, and 308/10 in integer division gives 30%.
        /// </summary>
        private void timer2_Tick(object sender, EventArgs e)
        {
            timer2.Stop();
            if (lnCount < maxCount)
            {
                string s = lines[lnCount];
                lnCount++;
                serialPort1.Write(s);
                PrintByte(0x0A);
                this.dotReceived = false;
                    progres = ((int)((1000 * lnCount) / maxCount)) / 10;
                this.Text = AppTitle + ", progress: " + progres.ToString() + "%";
                if (ProgramState == 0)
                {
                    timer2.Stop();
                }
                Application.DoEvents();
            }
        }
        /// <summary>
        /// Decodes the chunk with the system default encoding and invokes an empty action on
        /// txtBuffer's thread.
        /// </summary>
        private void RaiseAppSerialDataEvent_sample(byte[] Data)
        {
            
            string s = System.Text.Encoding.Default.GetString(Data);
             txtBuffer.Invoke(new Action(() => {return;
                    }));
        }
        /// <summary>
        /// This method is setting serial port raise data events
        /// to work correctly (to call event automatically). Because
        /// BeginRead handler is calling only once, this seems to be
        /// minimum encoumbering method to receive reading events all
        /// the time from serialport.
        /// </summary>
        public void StartSerialReading()
        {
            // Shared receive buffer; each completion copies out at most 100 bytes.
            byte[] buffer = new byte[100];
            // Declared as null first so that the anonymous method can call itself, since C# does
            // not allow a local to be used inside its own initializer.
            Action kickoffRead = null;
            if (serialPort1.IsOpen)
            {
                kickoffRead = delegate
                {
                    if (serialPort1.IsOpen)
                    {
                        // Only one read is outstanding at a time. Each completion copies its bytes
                        // out of the shared 100-byte buffer before kickoffRead issues the next
                        // read into that same buffer. A read is ended on the stream it was
                        // issued on, which is no longer the port's once the port is reopened.
                        Stream stream = serialPort1.BaseStream;
                        stream.BeginRead(buffer, 0, buffer.Length, delegate (System.IAsyncResult ar)
                        {
                                  try
                                  {
                                      if (serialPort1.IsOpen)
                                      {
                                          int actualLength = stream.EndRead(ar);
                                          byte[] received = new byte[actualLength];
                                          Buffer.BlockCopy(buffer, 0, received, 0, actualLength);
                                          // BeginInvoke returns without waiting for the UI, so the
                                          // next read can be issued while the earlier chunk is
                                          // still queued; the fresh received array keeps those
                                          // chunks separate.
                                          BeginInvoke(new Action(() => RaiseAppSerialDataEvent(received)));
                                      }
                                  }
                                  catch (System.InvalidOperationException )
                                  {
                                  }
                                  catch (System.IO.IOException )
                                  {
                                  }
                                  catch (System.TimeoutException )
                                  {
                                  }
                                  Application.DoEvents();
                                  // The loop ends by itself once the port is closed or reopened,
                                  // since another read is issued only on the stream of this one.
                                  // Errors from a closing port are caught above.
                                  if (serialPort1.IsOpen && serialPort1.BaseStream == stream) kickoffRead();
                              }, null);
                    }
                    ;
                };

                // Issues the first read; every later read is issued by the completion callback.
                kickoffRead();
            }
        }
    }
}
