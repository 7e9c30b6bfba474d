/*
 * Holds the settings of one 32x32 map (group, number, label, byte count, value type, scale,
 * offset) together with its cells in a DataTable. Both constructors set these fields and then call
 * InitTable, which builds the float columns and adds 32 rows through AddRow, so m_Table is filled
 * before setValue, getRowString or keyPress can use it.
 */
using System;
using System.Data;



namespace PelsaLix
{
    public class clsMap
    {
        public string group;
        public int mapNro;
        public string label;
        public int byteCount;
        public string desc;
        public eeType valType;
        public double scale;
        public uint offset;
        
        /// <summary>
        /// 32 float columns named 0, 350, ..., 10850 (i * 350) and 32 rows.
        /// </summary>
        public DataTable m_Table;

        public clsMap()
        {
            group = "MAP 16bit";
            mapNro = 0;
            byteCount = 2;
            label = "Inection1";
            desc = "";
            valType = eeType.S16;
            scale = 0.001;
            offset = 99999;

            InitTable();
        }
        public clsMap(string _group, int _mapNro, int _byteCount, string _label, string _desc, eeType _valtype, double _scale, uint _offset)
        {
            group = _group;
            mapNro = _mapNro;
            byteCount= _byteCount;
            label = _label;
            desc = _desc;
            valType=_valtype;
            scale=_scale;
            offset= _offset;

            InitTable();
        }
        public string getName()
        {
            // For example, the parameterless constructor yields Inection1_0_2.
            return label + "_" + mapNro.ToString()+ "_" + byteCount.ToString();
        }
        public void setValue(int r, int c, float val)
        {
            // r and c are zero-based indexes into the rows and columns.
            m_Table.Rows[r][c] = val;
        }
        public string getRowString(int r)
        {
            string sRow = "";
            for(int c=0;c<32;c++)
            {
                // Every cell is followed by a tab, so the string ends with one.
                sRow += m_Table.Rows[r][c].ToString() + "\t";
            }
            return sRow;
        }

        private void AddRow(int id)
        {
            
            object[] dt = new object[32];
            for(int i=0;i< 32; i++)
            {
                // Every row gets the same placeholder series 0.1, 1.1, ..., 31.1, and these
                // doubles are converted to the float columns when the row is added.
                dt[i] = i + 0.1;
            }
            m_Table.Rows.Add(dt);

        }

        private void InitTable()
        {
            m_Table = new System.Data.DataTable("MAP 32x32");
            for(int i=0;i<32;i++)
            {
                m_Table.Columns.Add((i * 350).ToString(), typeof(float));
            }
            for(int i=0;i<32;i++)
            {
                AddRow(i);
            }
        }
        public Int32 keyPress(int KeyValue, int R1, int C1, int R2, int C2)
        {
            // R1 and C1 are one-based, unlike in setValue. The cell is set to 222, and 1 is
            // returned.
            m_Table.Rows[R1 - 1][C1 - 1] = 222;
            return 1;
        }
    }
}
