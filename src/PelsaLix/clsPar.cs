/*
 * Holds one parameter item: where it is shown (group, tab, control type, label, description), its
 * value as a float plus a separate string field, its eeType, scale, offset, length and an optional
 * clsDataRel link. Each constructor assigns nearly every field, so an overload's defaults stand
 * for whatever it doesn't take, and none of them sets svalue, which stays null until set
 * elsewhere. getName joins tab, label and index into one key.
 */
namespace PelsaLix
{
    //eepromItemClass

    public class clsPar
    {
        public bool virtualItem;
        public string group;
        public string tab;
        public string controlType;
        public int index;
        public string label;
        public string desc;
        public float value;
        /// <summary>
        /// Kept apart from value and never written by any constructor here, so it is null on every
        /// new instance.
        /// </summary>
        public string svalue;
        public eeType valType;                 //varaible type
        public double scale;                // multiplier to value to get scaled value, eg. RPM, ADC bits
        public uint offset;                 //ecu address of variable may  not need
        public clsDataRel dataRelation;     // to link to a another var value   
        /// <summary>
        /// Only the overload taking _len sets a nonzero length; every other constructor leaves it
        /// 0.
        /// </summary>
        public uint len;




        /// <summary>
        /// Unlike the other overloads, this one leaves len at its field default of 0, and its
        /// offset of 99999 differs from the virtual constructor's 0.
        /// </summary>
        public clsPar()
        //default constructor
        {
            virtualItem = false;
            group = "Misc";
            tab = "";
            controlType = "TextBox";
            index = 0;
            label = "";
            desc = "";
            value = 0F;
            valType = eeType.S16;
            scale = 1;
            offset = 99999;
            dataRelation = null;
        }

        /// <summary>
        /// Tab is always empty here, so getName for such items starts with "_".
        /// </summary>
        public clsPar(string _group, string _ctrlType, int _index, string _label, string _desc, float _val, eeType _valtype, double _scale, uint _offset)
        //for no dataRelation
        {
            virtualItem = false;
            group = _group;
            tab = "";
            controlType = _ctrlType;
            index = _index;
            label = _label;
            desc = _desc;
            value = _val;
            valType = _valtype;
            scale = _scale;
            offset = _offset;
            dataRelation = null;
            len = 0;
        }

        /// <summary>
        /// Same as the overload above except that it also sets len.
        /// </summary>
        public clsPar(string _group, string _ctrlType, int _index, string _label, string _desc, float _val, eeType _valtype, double _scale, uint _offset, uint _len)
        {
            virtualItem = false;
            group = _group;
            tab = "";
            controlType = _ctrlType;
            index = _index;
            label = _label;
            desc = _desc;
            value = _val;
            valType = _valtype;
            scale = _scale;
            offset = _offset;
            dataRelation = null;
            len = _len;
        }




        /// <summary>
        /// Same fields as the 9-argument overload, plus the relation link; tab stays empty.
        /// </summary>
        public clsPar(string _group, string _ctrlType, int _index, string _label, string _desc, float _val, eeType _valtype, double _scale, uint _offset, clsDataRel _dataRel)
        //for with dataRelation
        {
            virtualItem = false;
            group = _group;
            tab = "";
            controlType = _ctrlType;
            index = _index;
            label = _label;
            desc = _desc;
            value = _val;
            valType = _valtype;
            scale = _scale;
            offset = _offset;
            dataRelation = _dataRel;
            len = 0;
        }

        public clsPar(string _group, string _tab, string _ctrlType, int _index, string _label, string _desc, float _val, eeType _valtype, double _scale, uint _offset, clsDataRel _dataRel)
        //for with dataRelation
        {
            virtualItem = false;
            group = _group;
            tab = _tab;
            controlType = _ctrlType;
            index = _index;
            label = _label;
            desc = _desc;
            value = _val;
            valType = _valtype;
            scale = _scale;
            offset = _offset;
            dataRelation = _dataRel;
            len = 0;
        }
        /// <summary>
        /// Chains to the 11-argument overload with a null relation, so all field setting stays in
        /// one place.
        /// </summary>
        public clsPar(string _group, string _tab, string _ctrlType, int _index, string _label, string _desc, float _val, eeType _valtype, double _scale, uint _offset)
        //for no dataRelation
            : this(_group, _tab, _ctrlType, _index, _label, _desc, _val, _valtype, _scale, _offset, null)
        {
        }
        /// <summary>
        /// Type, scale, offset and relation are fixed here rather than passed in: SNG, 1, 0 and
        /// null.
        /// </summary>
        public clsPar(bool _virtual, string _group, string _tab, string _ctrlType, int _index, string _label, string _desc, float _val)
        //for virtual with no dataRelation
        {
            virtualItem = _virtual;
            group = _group;
            tab = _tab;
            controlType = _ctrlType;
            index = _index;
            label = _label;
            desc = _desc;
            value = _val;
            valType = eeType.SNG;
            scale = 1;
            offset = 0;
            dataRelation = null;
            len = 0;
        }
        /// <summary>
        /// Example: tab "Fuel", label "Idle", index 3 gives "Fuel_Idle_3". Items with the same tab,
        /// label and index get the same name.
        /// </summary>
        public string getName()
        {
            //Notes:
            //getsname:tab,label,index
            return tab + "_" + label + "_" + index.ToString();
        }

    }
}
