using System;

using PelsaLix;

public class MAPEventArgs : EventArgs
{
    public clsEEdata eeData { get; set; }
    public clsPar eePar { get; set; }
    public byte[] rawdata { get; set; }

    public DateTime TimeReceived { get; set; }

    /// <summary>
    /// Karttadataa.
    /// </summary>
    /// <param name="number">Kartan numero id.</param>
    /// <param name="size">Kartan arvon koko tavuina, 1 tai 2.</param>
    /// <param name="row">Kartan rivi.</param>
    /// <param name="val">Kartan datarivin 32 arvoa.</param>
    public void addMapData(byte number, byte size, int row, string[] val)
    {
        // Layout is four header bytes, then 32 values of size bytes each, so 68 bytes for size 2
        // and 36 for size 1.
        byte[] data = new byte[(size * 32) + 4];
        data[0] = number;
        data[1] = size;
        // Rows above 255 wrap, since only the low byte is kept.
        data[2] = (byte)(row);
        data[3] = 0;

        // Any size other than 1 or 2 leaves all 32 values zero; val must hold at least 32 items.
        if (size == 2)
        {
            for (int i = 0; i < 32; i++)
            {
                // Big-endian split. For example, 300 gives hi 1 and lo 44, and -1 gives 255 and 255;
                // text outside the Int16 range throws.
                data[4 + i*2] = (byte)(Convert.ToInt16(val[i]) >> 8); //hi
                data[5 + i*2] = (byte)(Convert.ToInt16(val[i]) - (data[4 + i*2]*256)); //lo
            }
        }
        else if (size == 1)
        {
            for (int i = 0; i < 32; i++)
            {
                // Text outside 0 to 255 throws.
                data[4 + i] = Convert.ToByte(val[i]); //8bit
            }

        }

        rawdata = data;
    }
}
