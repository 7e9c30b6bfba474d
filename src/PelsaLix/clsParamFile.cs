/*
 * Loads a semicolon-delimited parameter file by raising global events instead of returning data.
 * OpenParamFile reads the whole file and first consumes consecutive #MAP blocks, each followed by
 * 32 rows of whitespace-separated values. It then skips lines until one containing PARAM and
 * passes every later line to LoadparametersFromFileV4, which sets the matching parameter and
 * raises a parameter event.
 */
using System;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.IO;
using System.Linq;

namespace PelsaLix
{
    class clsParamFile
    {
        public int OpenParamFile(String filename)
        {
            char[] delimiterChars = { ';' };
            string[] cols;

            int i = 0;
            string text = "sosjs";

           string[] linesArray = File.ReadAllLines(filename);

            i = 0;
            int x1 = 0;
            int y2 = 0;

            do
            {

                text = linesArray[i++];
                cols = text.Split(delimiterChars);

                if (cols.Count() >= 2)
                {

                    if ((cols[0] == "#MAP") && (cols[2] == "1024"))
                    {
                        // x1 advances by 32 per pass (31 plus the increment), taking 0, 32, … 992:
                        // 32 passes, each consuming the next line, with x1 / 32 giving row 0 to
                        // 31.
                        for (x1 = 0; x1 <= 1023; x1 += 31, x1++)
                        {
                            string[] data = Regex.Replace(linesArray[i++].Trim(), @"\s+", " ").Split(' ');
                            MAPEventArgs myMAPEventArgs = new MAPEventArgs();
                            // y2 counts lines read by the outer loop; the first four (y2 0 to 3)
                            // are sent with second argument 2 and index y2, later ones with 1 and
                            // index y2 - 4, e.g. y2 = 5 gives index 1.
                            if (y2 <= 3)
                                myMAPEventArgs.addMapData(Convert.ToByte(y2), 2, x1 / 32, data);
                            else
                                myMAPEventArgs.addMapData(Convert.ToByte(y2 - 4), 1, x1 / 32, data);
                            MyGlobalMapEvent.FireMAPEvent(myMAPEventArgs);
                        }
                    }
                }
                y2++;

            }
            while (cols[0] == "#MAP" && i < linesArray.Length);

            // Lines up to the one containing PARAM, or to the end of the file, are skipped. The
            // line that ended the map loop is checked first.
            while (!text.Contains("PARAM") && i < linesArray.Length)
            {
                if (cols[0] == "#SECTORX")
                {
                    string[] data = Regex.Replace(cols[1].Trim(), @"\s+", " ").Split(' ');
                }

                if (cols[0] == "#SECTORY")
                {
                    string[] data = Regex.Replace(cols[1].Trim(), @"\s+", " ").Split(' ');
                }

                text = linesArray[i++];
                cols = text.Split(delimiterChars);
            }

            y2 = 3;

            while( i < linesArray.Count())
            {
                text = linesArray[i++];
                LoadparametersFromFileV4(text);

            }
            y2 = 10;
            return 1;

        }

        public int LoadparametersFromFileV4(String inp)
        {

            // A bad line, such as a non-numeric address or too few fields, is swallowed so the
            // caller goes on with the next line.
            try
            {

                 string[] cols = inp.Split('#');
                 int address = Convert.ToInt32(cols[0]);

                ParamEventArgs myEventArgs = new ParamEventArgs();
                
                // The first parameter whose offset equals the address is used; a line with no
                // match is ignored.
                myEventArgs.eePar = clsELNEBEX4par.parCollection.Where(x => (int)x.offset == address).FirstOrDefault();
                myEventArgs.eeData = new clsEEdata();

                if (myEventArgs.eePar != null)
                {
                    // The invariant culture makes a dot the decimal separator on any locale; the
                    // value is the third '#' field.
                    if (myEventArgs.eePar.valType == eeType.SNG)
                        myEventArgs.eePar.value = Convert.ToSingle(cols[2], System.Globalization.CultureInfo.InvariantCulture);
                    else
                        myEventArgs.eePar.value = Convert.ToInt32(cols[2]);

                    MyGlobalEvent.FireMyParamEvent(myEventArgs);
                }
            }
            catch (Exception)
            {
            }
            return 1;
        }
    }
}
