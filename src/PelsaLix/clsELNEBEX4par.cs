/*
 * Defines the layout of the engine settings (ignition, injection, inputs, outputs and more) and
 * moves them between memory and a text file. The constructor fills two static collections:
 * parCollection and mapCollection. In parCollection, each clsPar ties together a UI group, a
 * control type, a label, help text or an option list, a stored type (eeType), a scale and a byte
 * offset. mapCollection lists the map tables. saveParamsToFile writes every map as a MAPID# header
 * and 32 MAP# rows, then a PARAMETERS marker, then one offset#value#name line per parameter.
 * loadParamsFromFile reads that layout back: it hands map rows through loadMapdata to
 * MyGlobalMapEvent, and parameter lines to LoadparametersFromFileV4, which finds each parameter by
 * offset and raises MyGlobalEvent.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.IO;
using System.Linq;

using System.Text.RegularExpressions;

namespace PelsaLix
{
    /// <summary>
    /// Instances hold only ver and the two name lists used while building. Everything the static
    /// methods read lives in the static collections that the constructor replaces.
    /// </summary>
    public class clsELNEBEX4par
    {
        public double ver = 4.058;
        /// <summary>
        /// Static, so building another clsELNEBEX4par replaces the list for every user. Entries are
        /// matched by offset when a file is loaded, so new entries can go anywhere, but two entries
        /// with the same offset leave the later one unreachable from a file.
        /// </summary>
        public static ICollection<clsPar> parCollection;        //main collection for all (various) parameters, parameters are can be revised later but keep this order for easier update.
        /// <summary>
        /// Filled by the constructor with the map table entries. saveParamsToFile walks it for the
        /// map section, while loading sends map rows out as events instead of writing into this
        /// collection.
        /// </summary>
        public static ICollection<clsMap> mapCollection;        //this collection is for data part, this is not ses for parameters

        // names for analog measurements
        private string[] measNames = { "KTYPE1", "KTYPE2", "Voltage 5V", "Knock1", "Knock2", "Throttle", "Pressure2", "Voltage 12V", "Toil", "AD9", "MAP", "AD11", "Lambda", "Tair2", "Twater", "Tair" };

        // string for input items:
        private string inputItems =
                "KTYPE1|KTYPE2|VOLT 5V|KNOCK1|KNOCK2|Throttle|Pressure 2|VOLT 12V|Toil|AD9|MAP|AD11|LAMBDA|Tair2|Twater|Tair|-16|input 1|input 2|input 3|input 4|RPM|-22|-23|-24|PID1|PID2|PID3|PID4";

        /// <summary>
        /// Builds a fresh parameter list and map list in a fixed order: version info, general,
        /// ignition and its correction tables, injection and its correction tables, inputs, 16
        /// measurement channels, relays, PWM, PID, race functions, misc, X maps, sectors and map
        /// headers. Most offsets are a base plus a slot size times the counter c. c is reset before
        /// each block, because a block without the reset would continue from the previous block's
        /// count.
        /// </summary>
        public clsELNEBEX4par()
        {
            // Software
            ICollection<clsPar> parC = new List<clsPar>() {
                new clsPar("VERSION", "TextBox", 0, "NAME", "info", 0, eeType.arr, 1, clsCOM.NAME_PAR_OFFSET, 19)

            };


            // The list that already holds the NAME entry becomes the static collection, so the Add
            // calls below extend the same list that every static method reads.
            parCollection = parC;
            // INFO is an arr entry. Like NAME and HW_TYPE, it passes an extra last number (100
            // here, 19 for NAME, 4 for HW_TYPE) that the numeric entries leave out.
            parCollection.Add(new clsPar("VERSION", "TextBox", 0, "INFO", "info, esim Inj koko, PWM käytöt", 0, eeType.arr, 1, clsCOM.INFO_PAR_OFFSET, 100));
            // These version entries take plain offsets counting down from just below 30000: SW_VER
            // 29999, BOOT_VER 29998, HW_VER 29997, HW_TYPE 29996 and START_CNT 29995, one apart.
            parCollection.Add(new clsPar("VERSION", "TextBox", 0, "SW_VER", "Software version", 0, eeType.SNG, 1, 30*1000-1));
            parCollection.Add(new clsPar("VERSION", "TextBox", 0, "BOOT_VER", "Bootloader version", 0, eeType.SNG, 1, 30 * 1000 - 2));
            parCollection.Add(new clsPar("VERSION", "TextBox", 0, "HW_VER", "Hardware version", 0, eeType.U8, 1, 30 * 1000 - 3));
            parCollection.Add(new clsPar("VERSION", "TextBox", 0, "HW_TYPE", "Hartware type", 0, eeType.arr, 1, 30 * 1000 - 4, 4));
            parCollection.Add(new clsPar("VERSION", "TextBox", 0, "START_CNT", "Start Count", 0, eeType.U32, 1, 30 * 1000 - 5));

            // General
            uint c = 0;
            // General slots are 4 bytes apart. c = 0..4 gives GEN_PAR_OFFSET + 0, 4, 8, 12 and 16
            // for the two RPM limits, the two spare limits and the UART2 protocol choice. For
            // ComboBox entries the text after the label carries the '|'-separated options instead
            // of help text.
            parCollection.Add(new clsPar("General", "TextBox", 0, "RPM limit (fuel)", "Bensan syöttö katkaistaan", 0, eeType.U16, 1, clsCOM.GEN_PAR_OFFSET + 4 * c++));
            parCollection.Add(new clsPar("General", "TextBox", 0, "RPM limit (Ign)", "Sytytys katkaistaan", 0, eeType.U16, 1, clsCOM.GEN_PAR_OFFSET + 4 * c++));
            parCollection.Add(new clsPar("General", "TextBox", 0, "limit (3)", "--", 0, eeType.U16, 1, clsCOM.GEN_PAR_OFFSET + 4 * c++));
            parCollection.Add(new clsPar("General", "TextBox", 0, "limit (4)", "--", 0, eeType.U16, 1, clsCOM.GEN_PAR_OFFSET + 4 * c++));
            parCollection.Add(new clsPar("General", "ComboBox", 0, "UART2 protocol", "OFF|MRTech|Megasquirt", 0, eeType.U8, 1, clsCOM.GEN_PAR_OFFSET + 4 * c++));
            c = 0;
            
            // ignitiom
            parCollection.Add(new clsPar("Ignition", "ComboBox", 0, "Ignition Mode", "Seqvenmtiaali|Wasted|jakaja.", 0, eeType.U8, 1, 7636));
            // c runs on through the ignition rows without a reset. Count, degrees and offset take
            // slots 0..2, and the 12 firing-order rows take slots 3..14 (IGN_PAR_OFFSET + 12 .. +
            // 56). The 12 per-cylinder corrections take slots 15..26 (+60 .. +104), and the 6
            // charge times take slots 27..32 (+108 .. +128).
            parCollection.Add(new clsPar("Ignition", "TextBox", 0, "Sylinterien määrä", "--", 0, eeType.S16, 1, clsCOM.IGN_PAR_OFFSET + 4 * c++));
            parCollection.Add(new clsPar("Ignition", "TextBox", 0, "Syl asteet", "90-120-180", 0, eeType.S16, 1, clsCOM.IGN_PAR_OFFSET + 4 * c++));
            parCollection.Add(new clsPar("Ignition", "TextBox", 0, "Ignition offset", "Suurentaa ennakkoa jos trigger ei ole kohdallaan, pidä arvo positiivisena.", 0, eeType.S16, .1, clsCOM.IGN_PAR_OFFSET + 4 * c++));
            // The fourth argument i numbers the rows 1..12 under a shared label. Entries that
            // stand alone pass 0 there.
            for (int i = 1; i <= 12; i += 1) parCollection.Add(new clsPar("Ignition", "TextBox", i, "Sytytysjärjestys", "yleensä 1342, 153624", 0, eeType.S16, 1, clsCOM.IGN_PAR_OFFSET + 4 * c++));
            for (int i = 1; i <= 12; i += 1) parCollection.Add(new clsPar("Ignition", "TextBox", i, "Sytytyskorjaus", "Sylinterikohtainen korjaus", 0, eeType.S16, .1, clsCOM.IGN_PAR_OFFSET + 4 * c++));

            // These six rows use the overload that starts with true and takes a number (6, 8, ...,
            // 16 for i = 1..6) in place of type, scale and offset. They never touch c, so the
            // charge-time rows that follow still start at slot 27.
            for (int i = 1; i <= 6; i += 1) parCollection.Add(new clsPar(true, "Ignition", "", "TextBox", i, "Voltage", "Volt", (4 + i * 2)));
            for (int i = 1; i <= 6; i += 1) parCollection.Add(new clsPar("Ignition", "TextBox", i, "Latausaika ms", "Yleensä 1-5ms", 0, eeType.S16, .001, clsCOM.IGN_PAR_OFFSET + 4 * c++));

            // Multispark uses the fixed offset 7632, four below Ignition Mode at 7636.
            parCollection.Add(new clsPar("Ignition", "ComboBox", 0, "Multispark", "NOT used|2 pulses|4|6|8|10", 0, eeType.U8, 1, 7632));
            c = 0;


            // Trigger settings use fixed offsets 1004..1030 after TRIG_PAR_OFFSET. The edge and
            // type ComboBoxes sit 4 apart, while the U16 degree rows from 1024 sit 2 apart (1024,
            // 1026, 1028, 1030).
            parCollection.Add(new clsPar("Ignition", "ComboBox", 0, "Trigger Mode", "CAM + CRANK|CAM only|CRANK only", 0, eeType.S16, 1, clsCOM.TRIG_PAR_OFFSET));
            parCollection.Add(new clsPar("Ignition", "ComboBox", 0, "CAM tyyppi", "Normal sync|Nissan CAS|1JZ VVTi|Subaru|Nissan Sync|Lancia cam|Mitsu Evo|spare Sync7|spare Sync8|spare Sync9", 0, eeType.S16, 1, 1004));
            parCollection.Add(new clsPar("Ignition", "ComboBox", 0, "CRANK tyyppi", "Normal|Nissan CAS|1JZ VVTi|Subaru|60-2|Normal 2|TDC_2+1|12-1|Missing Tooth|36-2-2-2|spare_10", 0, eeType.S16, 1, 1008));
            parCollection.Add(new clsPar("Ignition", "ComboBox", 0, "CAM reuna", "Laskeva reauna|Nouseva reuna", 0, eeType.S16, 1, 1012));
            parCollection.Add(new clsPar("Ignition", "ComboBox", 0, "CRANK reuna", "Laskeva reauna|Nouseva reuna", 0, eeType.S16, 1, 1016));
            parCollection.Add(new clsPar("Ignition", "TextBox", 0, "CAM asteet", "esim 1 tatti -> 720", 0, eeType.U16, 1, 1020));
            parCollection.Add(new clsPar("Ignition", "TextBox", 0, "CRANK asteet", "tattien väli, 36-1 -> 10", 0, eeType.U16, 1, 1024));
            parCollection.Add(new clsPar("Ignition", "TextBox", 0, "CRANK puttuvat hampaat asteet", "36-1 -> 10", 0, eeType.U16, 1, 1026));
            parCollection.Add(new clsPar("Ignition", "TextBox", 0, "CAM positio", "CAM anturin jälkeen CRANK anturin positio", 0, eeType.S16, 1, 1028));
            parCollection.Add(new clsPar("Ignition", "TextBox", 0, "CAM min pituus", "esim 0", 0, eeType.U16, 1, 1030));
            // Each Ignition2 correction table interleaves two 16-entry columns at a 4-byte stride:
            // the input value at base + 4c and its correction at base + 2 + 4c. For the coolant
            // table that gives 8500..8560 and 8502..8562, with the enable flag after them at 8580
            // (base + 80). The IAT, KTYPE, KNOCK and start tables repeat the layout at 8600, 8700,
            // 8800 and 8900.
            parCollection.Add(new clsPar("Ignition2", "CheckBox", 0, "Lämpötila korjaus käytössä", "", 0, eeType.U8, 1, 8580));
            c = 0;
            for (int i = 1; i <= 16; i += 1) parCollection.Add(new clsPar("Ignition2", "TextBox", i, "Moottorin lämpötila", "", 0, eeType.S16, .1, 8500 + 4 * c++));
            c = 0;
            // The reset matters because the second column restarts at entry 0. Left at 16, c would
            // start the corrections at 8502 + 64 = 8566, past the column's end.
            for (int i = 1; i <= 16; i += 1) parCollection.Add(new clsPar("Ignition2", "TextBox", i, "Syt.Korjaus [deg]", "", 0, eeType.S16, .1, 8502 + 4 * c++));
            parCollection.Add(new clsPar("Ignition2", "CheckBox", 0, "IAT korjaus käytössä", "", 0, eeType.U8, 1, 8680));
            c = 0;
            for (int i = 1; i <= 16; i += 1) parCollection.Add(new clsPar("Ignition2", "TextBox", i, "Imuilma lämpötila", "", 0, eeType.S16, .1, 8600 + 4 * c++));
            c = 0;
            for (int i = 1; i <= 16; i += 1) parCollection.Add(new clsPar("Ignition2", "TextBox", i, "IAT Syt.Korjaus [deg]", "", 0, eeType.S16, .1, 8602 + 4 * c++));
            parCollection.Add(new clsPar("Ignition2", "CheckBox", 0, "KTYPE korjaus käytössä", "", 0, eeType.U8, 1, 8780));
            c = 0;
            for (int i = 1; i <= 16; i += 1) parCollection.Add(new clsPar("Ignition2", "TextBox", i, "KTYPE lämpötila", "", 0, eeType.S16, .1, 8700 + 4 * c++));
            c = 0;
            for (int i = 1; i <= 16; i += 1) parCollection.Add(new clsPar("Ignition2", "TextBox", i, "KTYPE Syt.Korjaus [deg]", "", 0, eeType.S16, .1, 8702 + 4 * c++));
            parCollection.Add(new clsPar("Ignition2", "CheckBox", 0, "KNOCK korjaus käytössä", "", 0, eeType.U8, 1, 8880));
            c = 0;
            for (int i = 1; i <= 16; i += 1) parCollection.Add(new clsPar("Ignition2", "TextBox", i, "KNOCK", "", 0, eeType.S16, .1, 8800 + 4 * c++));
            c = 0;
            for (int i = 1; i <= 16; i += 1) parCollection.Add(new clsPar("Ignition2", "TextBox", i, "KNOCK Syt.Korjaus [deg]", "", 0, eeType.S16, .1, 8802 + 4 * c++));
            parCollection.Add(new clsPar("Ignition2", "CheckBox", 0, "Start korjaus käytössä", "", 0, eeType.U8, 1, 8980));
            c = 0;
            for (int i = 1; i <= 16; i += 1) parCollection.Add(new clsPar("Ignition2", "TextBox", i, "Moottori start lämpötila", "", 0, eeType.S16, .1, 8900 + 4 * c++));
            c = 0;
            for (int i = 1; i <= 16; i += 1) parCollection.Add(new clsPar("Ignition2", "TextBox", i, "Start Syt.Korjaus [deg]", "", 0, eeType.S16, .1, 8902 + 4 * c++));

            // Injection
            c = 0;
            // Injection Mode and Start Help take slots 0 and 1 of INJ_PAR_OFFSET. The c = 2 below
            // matches where the counter already stands, so the six opening times take slots 2..7
            // (INJ_PAR_OFFSET + 8 .. + 28). MAP 2 extra sits apart at 5032.
            parCollection.Add(new clsPar("Injection", "ComboBox", 0, "Injection Mode", "Seqvential|Wasted|Simultanous", 0, eeType.U8, 1, clsCOM.INJ_PAR_OFFSET + 4 * c++));
            parCollection.Add(new clsPar("Injection", "TextBox", 0, "Start Help aika [s]", "", 0, eeType.U32, .001, clsCOM.INJ_PAR_OFFSET + 4 * c++));
            parCollection.Add(new clsPar("Injection", "TextBox", 0, "MAP 2 extra [%]", "", 0, eeType.U16, .1/*precission*/, 5032));
            c = 2;
            for (int i = 1; i <= 6; i += 1) parCollection.Add(new clsPar("Injection", "TextBox", i, "Suuttimen avausaika [ms]", "", 0, eeType.U16, .001, clsCOM.INJ_PAR_OFFSET + 4 * c++));
            c = 0;
            // The per-injector correction and order tables each hold 12 entries at a 4-byte
            // stride: 5100..5144 and 5148..5192. The order table therefore starts right after the
            // last correction.
            for (int i = 1; i <= 12; i += 1) parCollection.Add(new clsPar("Injection", "TextBox", i, "Suuttimen korjauskerroin [%]", "", 0, eeType.U16, .1, 5100 + 4 * c++));
            c = 0;
            for (int i = 1; i <= 12; i += 1) parCollection.Add(new clsPar("Injection", "TextBox", i, "Suuttimien avausjärj.", "", 0, eeType.U8, 1, 5148 + 4 * c++));
            // Injector size, fuel pressure and engine displacement use fixed offsets 5052, 5056
            // and 5060, between MAP 2 extra (5032) and the correction table at 5100.
            parCollection.Add(new clsPar("Injection", "TextBox", 0, "Injector size [cc]", "cc", 0, eeType.U16, 1, 5052));
            parCollection.Add(new clsPar("Injection", "TextBox", 0, "Fuel pressure [bar]", "bar", 0, eeType.U16, 0.01/*scale*/, 5056));
            parCollection.Add(new clsPar("Injection", "TextBox", 0, "Engine displacement [L]", "L", 0, eeType.U16, 0.001/*scale*/, 5060));


            // The injection correction tables use the same interleaved two-column layout as
            // Ignition2. They are based at 6000, 6100, 6200, 6300 and 6400, with each enable flag
            // at base + 80 (6080, 6180, 6280, 6380, 6480).
            parCollection.Add(new clsPar("Injection", "CheckBox", 0, "Ryyppy korjaus käytössä", "", 0, eeType.U8, 1, 6080));
            c = 0;    // address = 6000 + 4 * c++ = 6000 + 4 * 0 = 6000
            for (int i = 1; i <= 16; i += 1) parCollection.Add(new clsPar("Injection", "TextBox", i, "Ryyppy lämpötila", "", 0, eeType.S16, .1, 6000 + 4 * c++));
            c = 0;    // address = 6002 + 4 * c++ = 6002 + 4 * 0 = 6002
            for (int i = 1; i <= 16; i += 1) parCollection.Add(new clsPar("Injection", "TextBox", i, "Ryyppy [%]", "", 0, eeType.S16, .1, 6002 + 4 * c++));
            parCollection.Add(new clsPar("Injection", "CheckBox", 0, "IAT korjaus käytössä", "", 0, eeType.U8, 1, 6180));
            c = 0;    // address = 6100 + 4 * c++ = 6100 + 4 * 0 = 6100
            for (int i = 1; i <= 16; i += 1) parCollection.Add(new clsPar("Injection", "TextBox", i, "Imuimla lämpötila", "", 0, eeType.S16, .1, 6100 + 4 * c++));
            c = 0;    // address = 6102 + 4 * c++ = 6102 + 4 * 0 = 6102
            for (int i = 1; i <= 16; i += 1) parCollection.Add(new clsPar("Injection", "TextBox", i, "IAT korjaus [%]", "", 0, eeType.S16, .1, 6102 + 4 * c++));
            parCollection.Add(new clsPar("Injection", "CheckBox", 0, "KTYPE korjaus käytössä", "", 0, eeType.U8, 1, 6280));
            c = 0;    // address = 6200 + 4 * c++ = 6200 + 4 * 0 = 6200
            for (int i = 1; i <= 16; i += 1) parCollection.Add(new clsPar("Injection", "TextBox", i, "KTYPE lämpötila", "", 0, eeType.S16, 1, 6200 + 4 * c++));
            c = 0;    // address = 6202 + 4 * c++ = 6202 + 4 * 0 = 6202
            for (int i = 1; i <= 16; i += 1) parCollection.Add(new clsPar("Injection", "TextBox", i, "KTYPE korjaus [%]", "", 0, eeType.S16, .1, 6202 + 4 * c++));
            parCollection.Add(new clsPar("Injection", "CheckBox", 0, "KNOCK korjaus käytössä", "", 0, eeType.U8, 1, 6380));
            c = 0;    // address = 6300 + 4 * c++ = 6300 + 4 * 0 = 6300
            for (int i = 1; i <= 16; i += 1) parCollection.Add(new clsPar("Injection", "TextBox", i, "Knock arvo", "", 0, eeType.S16, 1, 6300 + 4 * c++));
            c = 0;    // address = 6302 + 4 * c++ = 6302 + 4 * 0 = 6302
            for (int i = 1; i <= 16; i += 1) parCollection.Add(new clsPar("Injection", "TextBox", i, "Knock korjaus [%]", "", 0, eeType.S16, .1, 6302 + 4 * c++));
            parCollection.Add(new clsPar("Injection", "CheckBox", 0, "Start korjaus käytössä", "", 0, eeType.U8, 1, 6480));
            c = 0;    // address = 6400 + 4 * c++ = 6400 + 4 * 0 = 6400
            for (int i = 1; i <= 16; i += 1) parCollection.Add(new clsPar("Injection", "TextBox", i, "StartHelp lämpötila", "", 0, eeType.S16, .1, 6400 + 4 * c++));
            c = 0;    
            for (int i = 1; i <= 16; i += 1) parCollection.Add(new clsPar("Injection", "TextBox", i, "Start Help korjaus [ms]", "", 0, eeType.S16, .001, 6402 + 4 * c++));





            // ******* INPUTS ***********************************************
            c = 0; //base address 1100
            // The two entries for one input share a counter value: the active level at 1100 + 8c
            // and the pull-up at 1104 + 8c, with c advanced only on the second. Input1 gets
            // 1100/1104, Input2 1108/1112, and so on up to Input5 at 1132/1136. The data links
            // point at bits 1..5 and 9..13 of INPUT bits.
            parCollection.Add(new clsPar("INPUTS", "ComboBox", 0, "Input1 aktiivinen taso", "Low|High|Error", 0, eeType.U8, 1, 1100 + 8 * c, new clsDataRel("INPUT bits", "Input: ", 1)));
            parCollection.Add(new clsPar("INPUTS", "ComboBox", 0, "Input1 ylösveto", "Ei|Kyllä|Error", 0, eeType.U8, 1, 1104 + 8 * c++, new clsDataRel("INPUT bits", "Looginen tila:", 9)));

            parCollection.Add(new clsPar("INPUTS", "ComboBox", 0, "Input2 aktiivinen taso", "Low|High|Error", 0, eeType.U8, 1, 1100 + 8 * c, new clsDataRel("INPUT bits", "Input: ", 2)));
            parCollection.Add(new clsPar("INPUTS", "ComboBox", 0, "Input2 ylösveto", "Ei|Kyllä|Error", 0, eeType.U8, 1, 1104 + 8 * c++, new clsDataRel("INPUT bits", "Looginen tila:", 10)));

            parCollection.Add(new clsPar("INPUTS", "ComboBox", 0, "Input3 aktiivinen taso", "Low|High|Error", 0, eeType.U8, 1, 1100 + 8 * c, new clsDataRel("INPUT bits", "Input: ", 3)));
            parCollection.Add(new clsPar("INPUTS", "ComboBox", 0, "Input3 ylösveto", "Ei|Kyllä|Error", 0, eeType.U8, 1, 1104 + 8 * c++, new clsDataRel("INPUT bits", "Looginen tila:", 11)));

            parCollection.Add(new clsPar("INPUTS", "ComboBox", 0, "Input4 aktiivinen taso", "Low|High|Error", 0, eeType.U8, 1, 1100 + 8 * c, new clsDataRel("INPUT bits", "Input: ", 4)));
            parCollection.Add(new clsPar("INPUTS", "ComboBox", 0, "Input4 ylösveto", "Ei|Kyllä|Error", 0, eeType.U8, 1, 1104 + 8 * c++, new clsDataRel("INPUT bits", "Looginen tila:", 12)));

            parCollection.Add(new clsPar("INPUTS", "ComboBox", 0, "Input5 aktiivinen taso", "Low|High|Error", 0, eeType.U8, 1, 1100 + 8 * c, new clsDataRel("INPUT bits", "Input: ", 5)));
            parCollection.Add(new clsPar("INPUTS", "ComboBox", 0, "Input5 ylösveto", "Ei|Kyllä|Error", 0, eeType.U8, 1, 1104 + 8 * c++, new clsDataRel("INPUT bits", "Looginen tila:", 13)));

           
            // MAP2 activation (1150), alarm disable (1162) and the race Control IO entries (1154,
            // 1158, 1166) sit in the same 1100 block after the five inputs. All of them offer the
            // five inputs followed by three fixed choices.
            parCollection.Add(new clsPar("INPUTS", "ComboBox", 0, "MAP2 aktivointi", "Input1|Input2|Input3|Input4|Input5|Aina ON|Aina OFF|Aina OFF", 0, eeType.U8, 1, 1100 + 50));
            parCollection.Add(new clsPar("INPUTS", "ComboBox", 0, "Hälytystoiminnot Pois", "Input1|Input2|Input3|Input4|Input5|Aina ON|Aina OFF|Aina OFF", 0, eeType.U8, 1, 1100 + 62));
            //********************************************************************

            // Measurements
            for (uint i = 0; i < 16; i ++) {
            // For channel i (0..15) the calibration block is 20 bytes wide: low offset at 2004 +
            // 20i, high offset 2008 + 20i, filter 2012 + 20i and type 2016 + 20i, with scale at
            // MEAS_PAR_OFFSET + 20i. Channel 15 puts its type at 2316. measNames has exactly 16
            // names, one per loop pass, used as the sub-group label.
            parCollection.Add(new clsPar("MEASUREMENTS", measNames[i], "ComboBox", 0, "Tyyppi", "Normal|Norm1|Norm2|NarrowBand|WideBand|NTC", 0, eeType.U8, 1, 2016 + 20 * i));
            // Only the Scale row carries a data link, tying it to the live value named by
            // measNames[i].
            parCollection.Add(new clsPar("MEASUREMENTS", measNames[i], "TextBox", 0, "Scale", "", 0, eeType.SNG, 1, clsCOM.MEAS_PAR_OFFSET + 20 * i, new clsDataRel(measNames[i], "arvo:", 0)));
            parCollection.Add(new clsPar("MEASUREMENTS", measNames[i], "TextBox", 0, "Hig hOffset", "", 0, eeType.SNG, 1, 2008 + 20 * i));
            parCollection.Add(new clsPar("MEASUREMENTS", measNames[i], "TextBox", 0, "Low Offset", "", 0, eeType.SNG, 1, 2004 + 20 * i));
            parCollection.Add(new clsPar("MEASUREMENTS", measNames[i], "TextBox", 0, "Filter", "", 0, eeType.SNG, 1, 2012 + 20 * i));
             // The history maximum is packed separately, one 4-byte value per channel from
             // MEAS_PAR_HIGHEST_OFFSET.
             parCollection.Add(new clsPar("MEASUREMENTS", measNames[i], "TextBox", 0, "History Max", "", 0, eeType.SNG, 1, clsCOM.MEAS_PAR_HIGHEST_OFFSET + 4 * i));

            // Warning settings use their own 24-byte block per channel starting at 2500. Enable,
            // type, limit, function, function value and delay sit at +0, +4, ..., +20, so channel
            // 15 spans 2860..2880.
            parCollection.Add(new clsPar("MEASUREMENTS", measNames[i], "ComboBox", 0, "Warning Enable", "Ei|Kyllä", 0, eeType.U8, 1, 2500 + 24 * i));
            parCollection.Add(new clsPar("MEASUREMENTS", measNames[i], "ComboBox", 0, "Warning Type", "Arvo Pienempi|Arvo Suurempi", 0, eeType.U8, 1, 2504 + 24 * i));
            parCollection.Add(new clsPar("MEASUREMENTS", measNames[i], "TextBox", 0, "Warning  Raja-arvo", "", 0, eeType.S16, 1, 2508 + 24 * i));
            parCollection.Add(new clsPar("MEASUREMENTS", measNames[i], "ComboBox", 0, "Warning Funktio", "Ei käytössä|Warning LED|RPM Limit Ign|RPM limit Inj|Ign Cut|Fuel Cut| Sammuta moottori", 0, eeType.U8, 1, 2512 + 24 * i));
            parCollection.Add(new clsPar("MEASUREMENTS", measNames[i], "TextBox", 0, "Warning Funk arvo", "", 0, eeType.S16, 1, 2516 + 24 * i));
            parCollection.Add(new clsPar("MEASUREMENTS", measNames[i], "TextBox", 0, "Warning Viive", "s", 0, eeType.S16, .1, 2520 + 24 * i));
            }

            //RELE
            c = 0;
            // Five relays at a 16-byte stride, with c advanced on the Output row. The rows are
            // input item at OUTPUT_PAR_OFFSET + 16c, value 3504, function 3508, hysteresis 3510
            // and output 3512, each + 16c, so relay 2 uses 3520..3528. The data links use RELAY
            // bits c + 1 and 9 + c.
            for (int i = 0; i < 5; i++) { 
            parCollection.Add(new clsPar("RELE Ohj.", "RELE" + (i + 1).ToString(), "ComboBox", 0, "Input item", inputItems, 0, eeType.S16, 1, clsCOM.OUTPUT_PAR_OFFSET+16*c, new clsDataRel("RELAY bits", "Nyk. tila:", c + 1))); //ei samaa formaattia kuin defaultissa
            parCollection.Add(new clsPar("RELE Ohj.", "RELE" + (i + 1).ToString(), "ComboBox", 0, "Funktio", "--|Suurempi kuin|Pienempi kuin|Fuel Pump|Ignition|Water Pump|Error Led", 0, eeType.S16, 1, 3508+16*c, new clsDataRel("RELAY bits", "Nyk.Ohj:", 9 + c)));
            parCollection.Add(new clsPar("RELE Ohj.", "RELE" + (i+1).ToString(), "TextBox", 0, "Arvo", "", 0, eeType.S16, 1, 3504 + 16 * c));
            parCollection.Add(new clsPar("RELE Ohj.", "RELE" + (i + 1).ToString(), "TextBox", 0, "Hystereesi", "", 0, eeType.S16, 1, 3510 + 16 * c));
            parCollection.Add(new clsPar("RELE Ohj.", "RELE" + (i + 1).ToString(), "ComboBox", 0, "Output", "-|1|2|3|4|5", 0, eeType.S16, 1, 3512 + 16 * c++));
            }


            //PWM 
            c = 0;
            // Seven PWM channels at a 20-byte stride, with c advanced on the MAX RPM row. PWM1
            // uses PWM_PAR_OFFSET + 0 and 4002..4010. PWM7 (c = 6) uses 4122..4130, below the X
            // map block at 4150.
            for (int i = 0; i < 7; i++) { 
            parCollection.Add(new clsPar("PWM Ohj.", "PWM" + (i + 1).ToString(), "ComboBox", 0, "Input item", "--|PID|XMAP|STEPPER|INJ|RELAY|FUEL PUMP|ERROR LED", 0, eeType.U8, 1, clsCOM.PWM_PAR_OFFSET + 20 * c));
            parCollection.Add(new clsPar("PWM Ohj.", "PWM" + (i + 1).ToString(), "ComboBox", 0, "Indeksi", "0|1|2|3|4|5|6|7|8", 0, eeType.U8, 1, 4002 + 20 * c));
            parCollection.Add(new clsPar("PWM Ohj.", "PWM" + (i + 1).ToString(), "CheckBox", 0, "Käänteinen", "", 0, eeType.U8, 1, 4004 + 20 * c));
            parCollection.Add(new clsPar("PWM Ohj.", "PWM" + (i + 1).ToString(), "TextBox", 0, "Taajuus", "20-300", 0, eeType.U16, 1, 4006 + 20 * c));
            parCollection.Add(new clsPar("PWM Ohj.", "PWM" + (i + 1).ToString(), "TextBox", 0, "MIN RPM", "Pienemmällä RPM_llä lähtö on pois päältä", 0, eeType.U16, 1, 4008 + 20 * c));
            parCollection.Add(new clsPar("PWM Ohj.", "PWM" + (i + 1).ToString(), "TextBox", 0, "MAX RPM", "Suuremmalla RPM:llä lähtö on pois päältä", 0, eeType.U16, 1, 4010 + 20 * c++));
            }

            //PID 
            c = 0;
            // Six PID loops at a 32-byte stride. Each has a byte-sized input choice at 3750 + 32c,
            // then six SNG values 4 bytes apart from 3758 to 3778, so PID6 (c = 5) uses
            // 3910..3938. Only the Input item link names the loop (PID1..PID6). The other links
            // use the same data names for every loop.
            for (int i = 1; i <= 6; i += 1) {
                parCollection.Add(new clsPar("PID Ohj.", "PID" + (i).ToString(), "ComboBox", 0, "Input item", inputItems, 0, eeType.U8, 1, 3750 + 32 * c, new clsDataRel("PID" + (i).ToString(), "Nyk. tila:", 0)));
                parCollection.Add(new clsPar("PID Ohj.", "PID" + (i).ToString(), "TextBox", 0, "Tavoite", "tarkista skaalaus", 0, eeType.SNG, 1, 3758 + 32 * c, new clsDataRel("PID_Setpoint", "uc:", 0)));
                parCollection.Add(new clsPar("PID Ohj.", "PID" + (i).ToString(), "TextBox", 0, "MIN output", "tarkista skaalaus", 0, eeType.SNG, 1, 3762 + 32 * c, new clsDataRel("PID_Out", "Output:", 0)));
                parCollection.Add(new clsPar("PID Ohj.", "PID" + (i).ToString(), "TextBox", 0, "MAX output", "tarkista skaalaus", 0, eeType.SNG, 1, 3766 + 32 * c, new clsDataRel("PID_V", "V:", 0)));
                parCollection.Add(new clsPar("PID Ohj.", "PID" + (i).ToString(), "TextBox", 0, "P", "Aseta negatiiviseksi jos käänteinen", 0, eeType.SNG, 1, 3770 + 32 * c, new clsDataRel("PID_P", "P:", 0)));
                parCollection.Add(new clsPar("PID Ohj.", "PID" + (i).ToString(), "TextBox", 0, "Ti", "0..+X", 0, eeType.SNG, 1, 3774 + 32 * c, new clsDataRel("PID_I", "I:", 0)));
                parCollection.Add(new clsPar("PID Ohj.", "PID" + (i).ToString(), "TextBox", 0, "Td", "0..+XX", 0, eeType.SNG, 1, 3778 + 32 * c++, new clsDataRel("PID_D", "D:", 0)));
            }
   

            // RACE
            c = 0;
            // ALS uses 15 slots 4 bytes apart from ALS_PAR_OFFSET (+0 .. +56). Its Control IO
            // lives in the input block at 1154.
            parCollection.Add(new clsPar("RACE", "ALS", "ComboBox", 0, "Control IO", "Input1|Input2|Input3|Input4|Input5|Aina ON|Aina OFF|Aina OFF", 0, eeType.U8, 1, 1154));
            parCollection.Add(new clsPar("RACE", "ALS", "TextBox", 0, "Enable", "1-Käytössä", 0, eeType.U8, 1, clsCOM.ALS_PAR_OFFSET + 4 * c++));
            parCollection.Add(new clsPar("RACE", "ALS", "TextBox", 0, "Mode", "Aseta 1", 0, eeType.U8, 1, clsCOM.ALS_PAR_OFFSET + 4 * c++));
            parCollection.Add(new clsPar("RACE", "ALS", "TextBox", 0, "1?", "--", 0, eeType.U16, 1, clsCOM.ALS_PAR_OFFSET + 4 * c++));
            parCollection.Add(new clsPar("RACE", "ALS", "TextBox", 0, "2?", "--", 0, eeType.U16, 1, clsCOM.ALS_PAR_OFFSET + 4 * c++));
            parCollection.Add(new clsPar("RACE", "ALS", "TextBox", 0, "Boost setpoint", "ALS Painetavoite", 0, eeType.S16, 1, clsCOM.ALS_PAR_OFFSET + 4 * c++));
            parCollection.Add(new clsPar("RACE", "ALS", "TextBox", 0, "Min ALS RPM", "RPM alaraja jossa ALS aktivoituu", 0, eeType.S16, 1, clsCOM.ALS_PAR_OFFSET + 4 * c++));
            parCollection.Add(new clsPar("RACE", "ALS", "TextBox", 0, "Max ALS RPM", "RPM yläraja jossa ALS maksimissaan", 0, eeType.S16, 1, clsCOM.ALS_PAR_OFFSET + 4 * c++));
            parCollection.Add(new clsPar("RACE", "ALS", "TextBox", 0, "Throttle ALS start", "Thr alaraja jossa ALS aktivoituu", 0, eeType.S16, 1, clsCOM.ALS_PAR_OFFSET + 4 * c++));
            parCollection.Add(new clsPar("RACE", "ALS", "TextBox", 0, "Thsottle ALS MAX", "Thr yläraja jossa ALS maksimissaan", 0, eeType.S16, 1, clsCOM.ALS_PAR_OFFSET + 4 * c++));
            parCollection.Add(new clsPar("RACE", "ALS", "TextBox", 0, "IGN min Throttle retard", "Ign viivästys alarajalla", 0, eeType.S16, 1, clsCOM.ALS_PAR_OFFSET + 4 * c++));
            parCollection.Add(new clsPar("RACE", "ALS", "TextBox", 0, "IGN max Throttle retard", "Ign viivästys ylärajalla", 0, eeType.S16, 1, clsCOM.ALS_PAR_OFFSET + 4 * c++));
            parCollection.Add(new clsPar("RACE", "ALS", "TextBox", 0, "INJ min Throttle retard", "Inj lisäys alarajalla", 0, eeType.S16, 1, clsCOM.ALS_PAR_OFFSET + 4 * c++));
            parCollection.Add(new clsPar("RACE", "ALS", "TextBox", 0, "INJ max Throttle retard", "Inj lisäys ylärajalla", 0, eeType.S16, 1, clsCOM.ALS_PAR_OFFSET + 4 * c++));
            parCollection.Add(new clsPar("RACE", "ALS", "TextBox", 0, "Min Water temp", "Celsius", 0, eeType.S16, 1, clsCOM.ALS_PAR_OFFSET + 4 * c++));
            parCollection.Add(new clsPar("RACE", "ALS", "TextBox", 0, "Max Water temp", "Celsius", 0, eeType.S16, 1, clsCOM.ALS_PAR_OFFSET + 4 * c++));
            c = 0;
            parCollection.Add(new clsPar("RACE", "LAUNCH", "ComboBox", 0, "Control IO", "Input1|Input2|Input3|Input4|Input5|Aina ON|Aina OFF|Aina OFF", 0, eeType.U8, 1, 1158));
            // Launch slots are 900, 904, ..., 924 for c = 0..6. The flat-shift MODE (902) and Cut
            // Delay (906) below fall in the 2-byte gaps between the first launch slots.
            parCollection.Add(new clsPar("RACE", "LAUNCH", "TextBox", 0, "Enable", "1-Käytössä", 0, eeType.U8, 1, 900 + 4 * c++));
            parCollection.Add(new clsPar("RACE", "LAUNCH", "TextBox", 0, "Mode", "aseta 1", 0, eeType.U8, 1, 900 + 4 * c++));
            parCollection.Add(new clsPar("RACE", "LAUNCH", "TextBox", 0, "Cut % (0-100)", "Yleensä 30-80", 0, eeType.U8, 1, 900 + 4 * c++));
            parCollection.Add(new clsPar("RACE", "LAUNCH", "TextBox", 0, "RPM Limit", "RPM", 0, eeType.U16, 1, 900 + 4 * c++));
            parCollection.Add(new clsPar("RACE", "LAUNCH", "TextBox", 0, "Deactivation delay s", "Jälkiviive, yleensä 0.2", 0, eeType.U16, 0.001,900 + 4 * c++));
            parCollection.Add(new clsPar("RACE", "LAUNCH", "TextBox", 0, "Max RPM rise speed", "rpm muutos ajassa", 0, eeType.U16, 1, 900 + 4 * c++));
            parCollection.Add(new clsPar("RACE", "LAUNCH", "TextBox", 0, "RPM rise limit time ms", "aika", 0, eeType.U16, 1, 900 + 4 * c++));

            parCollection.Add(new clsPar("RACE", "FLAT SHIFT", "ComboBox", 0, "Control IO", "Input1|Input2|Input3|Input4|Input5|Aina ON|Aina OFF|Aina OFF", 0, eeType.U8, 1, 1166 ));
            parCollection.Add(new clsPar("RACE", "FLAT SHIFT", "TextBox", 0, "MODE", "??", 0, eeType.U8, 1, 902 ));
            parCollection.Add(new clsPar("RACE", "FLAT SHIFT", "TextBox", 0, "Cut Delay ms", "ms", 0, eeType.S16, 0.001, 906 ));

            //MISC
            parCollection.Add(new clsPar("MISC", "IDLE parameters", "ComboBox", 0, "Mode", "Solenoid PWM|Stepper 4wire|DC-motor 2wire", 0, eeType.U8, 1, clsCOM.IDLE_PAR_OFFSET));
            // After Mode at IDLE_PAR_OFFSET, the idle settings use fixed offsets 4 apart,
            // 4304..4336, ending with the race idle IO choice.
            parCollection.Add(new clsPar("MISC", "IDLE parameters", "TextBox", 0, "Cold setpoint", "rpm", 0, eeType.U16, 1, 4304));
            parCollection.Add(new clsPar("MISC", "IDLE parameters", "TextBox", 0, "Cold temperature", "C", 0, eeType.S16, 0.1, 4308));
            parCollection.Add(new clsPar("MISC", "IDLE parameters", "TextBox", 0, "Hot temperature", "C", 0, eeType.S16, 0.1, 4312));
            parCollection.Add(new clsPar("MISC", "IDLE parameters", "TextBox", 0, "Throttle max limit", "%", 0, eeType.S16, 0.1, 4316));
            parCollection.Add(new clsPar("MISC", "IDLE parameters", "TextBox", 0, "Fuel cut Rpm", "rpm", 0, eeType.S16, 1, 4320));
            parCollection.Add(new clsPar("MISC", "IDLE parameters", "TextBox", 0, "Max step count", "??", 0, eeType.S16, 1, 4324));
            parCollection.Add(new clsPar("MISC", "IDLE parameters", "TextBox", 0, "Activation delay", "s", 0, eeType.S16, 1, 4328));
            parCollection.Add(new clsPar("MISC", "IDLE parameters", "TextBox", 0, "Race Idle setpoint", "rpm", 0, eeType.S16, 1, 4332));
            parCollection.Add(new clsPar("MISC", "IDLE parameters", "ComboBox", 0, "RACE IDLE IO", "Input1|Input2|Input3|Input4|Input5|Aina ON|Aina OFF|Aina OFF", 0, eeType.U8, 1, 4336));

            // Lambda closed-loop Mode sits at LAMBDA_PAR_OFFSET, followed by four limits at
            // 4354..4366 in 4-byte steps.
            parCollection.Add(new clsPar("MISC", "Lambda closed loop", "ComboBox", 0, "Mode", "NOT USED|Lambda PID", 0, eeType.U8, 1, clsCOM.LAMBDA_PAR_OFFSET));
            parCollection.Add(new clsPar("MISC", "Lambda closed loop", "TextBox", 0, "Max Throttle", "%", 0, eeType.U16, 0.1, 4354));
            parCollection.Add(new clsPar("MISC", "Lambda closed loop", "TextBox", 0, "Max MAP", "kpa", 0, eeType.S16, 1, 4358));
            parCollection.Add(new clsPar("MISC", "Lambda closed loop", "TextBox", 0, "Min Twater", "C", 0, eeType.S16, 0.1, 4362));
            parCollection.Add(new clsPar("MISC", "Lambda closed loop", "TextBox", 0, "Start Dealy", "s", 0, eeType.S16, 1, 4366));


            
            // This BOOST IO choice at 4482 lies just past the race setpoint table at 4440..4470.
            parCollection.Add(new clsPar("MISC", "BOOST", "ComboBox", 0, "RACE IDLE IO", "Input1|Input2|Input3|Input4|Input5|Aina ON|Aina OFF|Aina OFF", 0, eeType.U8, 1, 4482));
            
            // 16 X-akseli, pitäisi olla sama kuin Y-akselilla, että pystyy interpolointiin
            c = 0;
            // Boost setpoints are packed 2 bytes apart. The 16 normal values run from
            // BOOST_PAR_OFFSET + 0 to + 30, and the 16 race values run 4440..4470.
            for (int i = 1; i <= 16; i += 1) parCollection.Add(new clsPar("MISC", "BOOST", "TextBox", i, "Normal BOOST setpoint", "bar", 0, eeType.S16, 0.001, clsCOM.BOOST_PAR_OFFSET + 2 * c++));
            c = 0;
            for (int i = 1; i <= 16; i += 1) parCollection.Add(new clsPar("MISC", "BOOST", "TextBox", i, "RACE BOOST setpoint", "bar", 0, eeType.S16, 0.001, 4440 + 2 * c++));
            c = 0;
            // The ten ACCEL PUMP axis rows use the true overload with the numbers 50, 75, ..., 275
            // (25 + 25i). Only the Enrichment rows take offsets, THRAE_PAR_OFFSET + 0 .. + 18.
            for (int i = 1; i <= 10; i += 1) parCollection.Add(new clsPar(true, "MISC", "ACCEL PUMP", "TextBox", i, "change %/s", "??", (25 + i * 25)));
            c = 0;
            for (int i = 1; i <= 10; i += 1) parCollection.Add(new clsPar("MISC", "ACCEL PUMP", "TextBox", i, "Enrichment", "ms", 0, eeType.S16, 0.001, clsCOM.THRAE_PAR_OFFSET + 2 * c++));

            // ******* X MAP ***********************************************
            //X-kartta 1
            c = 0; // base address = 4150
            // Each X map has four rows of three entries at a 12-byte stride: input item at 4150 +
            // 12c, function at 4152 and value at 4154. c is also appended to the labels (Input
            // item0 .. Input item3). The last xMAP1 row uses 4186..4190.
            parCollection.Add(new clsPar("XMAP", "xMAP1", "ComboBox", 0, "Input item" + (c), inputItems, 0, eeType.U8, 1, 4150 + c * 12));
            parCollection.Add(new clsPar("XMAP", "xMAP1", "ComboBox", 0, "Funktio" + c, "--|Suurempi kuin|Pienempi kuin|Fuel Pump|Ignition|Water Pump|Error Led", 0, eeType.U8, 1, 4152 + c * 12));
            parCollection.Add(new clsPar("XMAP", "xMAP1", "TextBox", 0, "Arvo" + c, "--", 0, eeType.U16, 1, 4154 + c * 12)); c++;
            parCollection.Add(new clsPar("XMAP", "xMAP1", "ComboBox", 0, "Input item" + (c), inputItems, 0, eeType.U8, 1, 4150 + c * 12));
            parCollection.Add(new clsPar("XMAP", "xMAP1", "ComboBox", 0, "Funktio" + c, "--|Suurempi kuin|Pienempi kuin|Fuel Pump|Ignition|Water Pump|Error Led", 0, eeType.U8, 1, 4152 + c * 12));
            parCollection.Add(new clsPar("XMAP", "xMAP1", "TextBox", 0, "Arvo" + c, "--", 0, eeType.U16, 1, 4154 + c * 12)); c++;
            parCollection.Add(new clsPar("XMAP", "xMAP1", "ComboBox", 0, "Input item" + (c), inputItems, 0, eeType.U8, 1, 4150 + c * 12));
            parCollection.Add(new clsPar("XMAP", "xMAP1", "ComboBox", 0, "Funktio" + c, "--|Suurempi kuin|Pienempi kuin|Fuel Pump|Ignition|Water Pump|Error Led", 0, eeType.U8, 1, 4152 + c * 12));
            parCollection.Add(new clsPar("XMAP", "xMAP1", "TextBox", 0, "Arvo" + c, "--", 0, eeType.U16, 1, 4154 + c * 12)); c++;
            parCollection.Add(new clsPar("XMAP", "xMAP1", "ComboBox", 0, "Input item" + (c), inputItems, 0, eeType.U8, 1, 4150 + c * 12));
            parCollection.Add(new clsPar("XMAP", "xMAP1", "ComboBox", 0, "Funktio" + c, "--|Suurempi kuin|Pienempi kuin|Fuel Pump|Ignition|Water Pump|Error Led", 0, eeType.U8, 1, 4152 + c * 12));
            parCollection.Add(new clsPar("XMAP", "xMAP1", "TextBox", 0, "Arvo" + c, "--", 0, eeType.U16, 1, 4154 + c * 12)); c++;

            //X-kartta 2
            c = 0;  // base address = 4150 + 60 = 4210
            // xMAP2 repeats the layout 60 bytes higher, from 4210 to 4250.
            parCollection.Add(new clsPar("XMAP", "xMAP2", "ComboBox", 0, "Input item" + (c), inputItems, 0, eeType.U8, 1, 4150 + c * 12 + 60));
            parCollection.Add(new clsPar("XMAP", "xMAP2", "ComboBox", 0, "Funktio" + c, "--|Suurempi kuin|Pienempi kuin|Fuel Pump|Ignition|Water Pump|Error Led", 0, eeType.U8, 1, 4152 + c * 12 + 60));
            parCollection.Add(new clsPar("XMAP", "xMAP2", "TextBox", 0, "Arvo" + c, "--", 0, eeType.U16, 1, 4154 + c * 12 + 60)); c++;
            parCollection.Add(new clsPar("XMAP", "xMAP2", "ComboBox", 0, "Input item" + (c), inputItems, 0, eeType.U8, 1, 4150 + c * 12 + 60));
            parCollection.Add(new clsPar("XMAP", "xMAP2", "ComboBox", 0, "Funktio" + c, "--|Suurempi kuin|Pienempi kuin|Fuel Pump|Ignition|Water Pump|Error Led", 0, eeType.U8, 1, 4152 + c * 12 + 60));
            parCollection.Add(new clsPar("XMAP", "xMAP2", "TextBox", 0, "Arvo" + c, "--", 0, eeType.U16, 1, 4154 + c * 12 + 60)); c++;
            parCollection.Add(new clsPar("XMAP", "xMAP2", "ComboBox", 0, "Input item" + (c), inputItems, 0, eeType.U8, 1, 4150 + c * 12 + 60));
            parCollection.Add(new clsPar("XMAP", "xMAP2", "ComboBox", 0, "Funktio" + c, "--|Suurempi kuin|Pienempi kuin|Fuel Pump|Ignition|Water Pump|Error Led", 0, eeType.U8, 1, 4152 + c * 12 + 60));
            parCollection.Add(new clsPar("XMAP", "xMAP2", "TextBox", 0, "Arvo" + c, "--", 0, eeType.U16, 1, 4154 + c * 12 + 60)); c++;
            parCollection.Add(new clsPar("XMAP", "xMAP2", "ComboBox", 0, "Input item" + (c), inputItems, 0, eeType.U8, 1, 4150 + c * 12 + 60));
            parCollection.Add(new clsPar("XMAP", "xMAP2", "ComboBox", 0, "Funktio" + c, "--|Suurempi kuin|Pienempi kuin|Fuel Pump|Ignition|Water Pump|Error Led", 0, eeType.U8, 1, 4152 + c * 12 + 60));
            parCollection.Add(new clsPar("XMAP", "xMAP2", "TextBox", 0, "Arvo" + c, "--", 0, eeType.U16, 1, 4154 + c * 12 + 60)); c++;
            //********************************************************************

            // Sectors
            c = 0;
            // mapSet and mapIdx stay 0, so X sectors sit at MAP_HIRES_2250_1_EEOFF + 2048 + 2(i -
            // 1) (+2048 .. +2110) and Y sectors at + 2112 + 2(i - 1) (+2112 .. +2174). The 2500
            // factor matches the spacing of the four maps' Y source and CRC offsets below.
            int mapSet = 0;
            int mapIdx = 0;
            // These 32 header rows use the true overload with the number i and pass no type or
            // offset argument.
            for (int i = 1; i <= 32; i += 1) parCollection.Add(new clsPar(true, "Sectors", "Sectors", "TextBox", i, "karttojen sektorit", "??", i));
            for (int i = 1; i <= 32; i += 1) parCollection.Add(new clsPar("Sectors", "Sectors", "TextBox", i, "X sectors (RPM)", "", 0, eeType.S16, 1, (uint)(clsCOM.MAP_HIRES_2250_1_EEOFF + (mapSet + mapIdx) * 2500 + 2048 + 2 * (i - 1))));
            for (int i = 1; i <= 32; i += 1) parCollection.Add(new clsPar("Sectors", "Sectors", "TextBox", i, "Y sectors (LOAD)", "", 0, eeType.S16, 1, (uint)(clsCOM.MAP_HIRES_2250_1_EEOFF + (mapSet + mapIdx) * 2500 + 2112 + 2 * (i - 1))));

            // Maps
            parCollection.Add(new clsPar("MAPS", "ComboBox", 0, "MAP0 Y source", inputItems, 0, eeType.U8, 1, 12304));
            // The Y source offsets 12304, 14804, 17304 and 19804 and the CRC offsets 12176, 14676,
            // 17176 and 19676 step by 2500. Each CRC sits 128 below its map's Y source.
            parCollection.Add(new clsPar("MAPS", "ComboBox", 0, "MAP1 Y source", inputItems, 0, eeType.U8, 1, 14804));
            parCollection.Add(new clsPar("MAPS", "ComboBox", 0, "MAP2 Y source", inputItems, 0, eeType.U8, 1, 17304));
            parCollection.Add(new clsPar("MAPS", "ComboBox", 0, "MAP3 Y source", inputItems, 0, eeType.U8, 1, 19804));
            parCollection.Add(new clsPar("MAPS", "TextBox", 0, "MAP0 crc", "CRC value", 0, eeType.U16, 1, 12176));
            parCollection.Add(new clsPar("MAPS", "TextBox", 0, "MAP1 crc", "CRC value", 0, eeType.U16, 1, 14676));
            parCollection.Add(new clsPar("MAPS", "TextBox", 0, "MAP2 crc", "CRC value", 0, eeType.U16, 1, 17176));
            parCollection.Add(new clsPar("MAPS", "TextBox", 0, "MAP3 crc", "CRC value", 0, eeType.U16, 1, 19676));

            // mapCollection is rebuilt the same way as parCollection: the list holding the
            // Injection1 entry becomes the static field, and the rest are added to it. The four
            // 16Bit entries use numbers 0, 1, 4 and 5 with 2 and U16. The four 8Bit entries use
            // 0..3 with 1 and U8. saveParamsToFile writes them in this order.
            ICollection<clsMap> mapC = new List<clsMap>() {
                new clsMap("16Bit", 0, 2, "Injection1", "MAP0", eeType.U16, 0.001, 0)
            };
            mapCollection = mapC;
            mapCollection.Add(new clsMap("16Bit", 1, 2, "Ignition1", "MAP1", eeType.U16, 0.1, 0));
            mapCollection.Add(new clsMap("16Bit", 4, 2, "Injection2", "MAP2", eeType.U16, 0.001, 0));
            mapCollection.Add(new clsMap("16Bit", 5, 2, "Ignition2", "MAP3", eeType.U16, 0.1, 0));
            mapCollection.Add(new clsMap("8Bit", 0, 1, "xmap1", "MAP0", eeType.U8, 1, 0));
            mapCollection.Add(new clsMap("8Bit", 1, 1, "xmap2", "MAP1", eeType.U8, 1, 0));
            mapCollection.Add(new clsMap("8Bit", 2, 1, "free3", "MAP2", eeType.U8, 0.1, 0));
            mapCollection.Add(new clsMap("8Bit", 3, 1, "AFR log", "MAP3", eeType.U8, 0.1, 0));

        } //End new common
        
            /// <summary>
            /// Reads a file in the layout saveParamsToFile writes. A null or empty path does
            /// nothing. Any exception stops the load and shows its message with the path as
            /// caption: for example an empty file, where lines[0] fails, or a bad map number. Lines
            /// handled before that point have already raised their events.
            /// </summary>
            public static void loadParamsFromFile(string fullPath)
            {
                if (fullPath != null && fullPath != "")
                {
                    try
                    {
                        int ind = 0;

                        // MapId and MapByteCount hold the last MAPID# header and apply to every
                        // MAP# row after it until the next header.
                        int MapId = 0;
                        byte MapByteCount = 0;

                        string[] lines = System.IO.File.ReadAllLines(fullPath);
                        string line = lines[ind++];     //read first line

                        // Each pass handles line and then reads the next, so the loop stops on the
                        // first line that is neither header nor row, normally PARAMETERS. A file
                        // without maps starts with that line and skips the loop. MAPID# is tested
                        // first, and its text never contains MAP#, so the else branch sees only
                        // rows.
                        while ((line.Contains("MAPID#") || line.Contains("MAP#")) && ind < lines.Count())
                        {
                            if (line.Contains("MAPID#"))
                            {
                                string[] vals = line.Split('#'); // separate values to array
                                // vals[1] is the map number and vals[2] its byte count. vals[3],
                                // the name that save writes, is not read.
                                MapId = Convert.ToInt16(vals[1]);
                                MapByteCount = Convert.ToByte(vals[2]);
                            }
                            else if (line.Contains("MAP#"))
                            {
                                string[] vals = line.Split('#');
                                // vals[1] is the row index (0..31 as saved) and vals[2] the
                                // space-separated cell values.
                                loadMapdata(MapId, MapByteCount, Convert.ToByte(vals[1]), vals[2]);
                            }

                            line = lines[ind++];
                        }

                        // Skips any lines up to the PARAMETERS marker. Without the marker this
                        // reads to the end, and the loop below loads nothing.
                        while (!line.Equals("PARAMETERS") && ind < lines.Count()) { line = lines[ind++];  }
                        //only v4 for now
                        while (ind < lines.Count())
                        {
                            // Each remaining line goes to LoadparametersFromFileV4, which drops
                            // lines it cannot parse without stopping this loop.
                            line = lines[ind++];
                            LoadparametersFromFileV4(line);
                        }

                    }
                    catch (Exception e)
                    {
                        System.Windows.Forms.MessageBox.Show(e.Message, fullPath);
                    }
                }
            }

            /// <summary>
            /// StreamWriter creates or truncates fullPath. Unlike loading, exceptions here are not
            /// caught and reach the caller. A null or empty path writes nothing.
            /// </summary>
            public static void saveParamsToFile(string fullPath)
            {
                if (fullPath != null && fullPath != "")
                {

                    using (var sw = new StreamWriter(fullPath))
                    {
                        foreach (clsMap m in mapCollection)
                        {
                            string rivi = "MAPID#" + m.mapNro.ToString() + "#" + m.byteCount.ToString() + "#" + m.getName();
                            sw.WriteLine(rivi);

                            // Every map always gets 32 rows, numbered 0..31. loadMapdata receives
                            // these numbers back as the row argument.
                            for (int i = 0; i < 32; i++)
                            {
                                sw.WriteLine("MAP#" + i.ToString() + "#" + m.getRowString(i));
                            }
                        }

                        sw.WriteLine("PARAMETERS"); //announce begining of parameters

                        foreach (clsPar p in parCollection)
                        {
                            string rivi;
                            // arr entries write their text from svalue, and the others write value
                            // through ToString. The reader parses with Convert, so both directions
                            // use the current culture's number format.
                            if (p.valType == eeType.arr)
                                rivi = p.offset.ToString() + "#" + p.svalue + "#" + p.getName();
                            else
                                rivi = p.offset.ToString() + "#" + p.value.ToString() + "#" + p.getName();
                            sw.WriteLine(rivi);
                        }
                    }
                }
            }

            /// <summary>
            /// Normalizes a row of cells: it trims the ends, collapses each whitespace run to one
            /// space and splits. For example, '  12\t 7  300 ' becomes 12, 7, 300, while an
            /// all-blank row yields a single empty string. Convert.ToByte throws for map numbers
            /// outside 0..255. The values travel with the map number and byte count in a
            /// MAPEventArgs through MyGlobalMapEvent.
            /// </summary>
            public static void loadMapdata(int mapNro, byte size, int row, string inp)
            {
                string[] vals = Regex.Replace(inp.Trim(), @"\s+", " ").Split(' ');

                MAPEventArgs e = new MAPEventArgs();
                e.addMapData(Convert.ToByte(mapNro), size, row, vals);

                MyGlobalMapEvent.FireMAPEvent(e);
            }

            /// <summary>
            /// Parses one offset#value#name line. The first parameter whose offset equals vals[0]
            /// takes the value: Convert.ToSingle for SNG, the raw text for arr and Convert.ToInt32
            /// for every other type. So '5032#150#MAP 2 extra [%]' sets that entry's value to 150.
            /// The parameter is then raised through MyGlobalEvent with a new clsEEdata. An unknown
            /// offset raises nothing, and any parse error is swallowed, so only that line is lost.
            /// </summary>
            public static void LoadparametersFromFileV4(string inp)
            {
                try
                {
                    string[] vals = inp.Split('#'); // separate values to array
                    int oso = Convert.ToInt32(vals[0]);


                    ParamEventArgs e = new ParamEventArgs();
                    e.eePar = parCollection.Where(x => x.offset == oso).FirstOrDefault();
                    e.eeData = new clsEEdata();

                    if (e.eePar != null)
                    {
                        if (e.eePar.valType == eeType.SNG)
                            e.eePar.value = Convert.ToSingle(vals[1]);
                        else if (e.eePar.valType == eeType.arr)
                            e.eePar.svalue = vals[1];
                        else
                            e.eePar.value = Convert.ToInt32(vals[1]);

                        MyGlobalEvent.FireMyParamEvent(e);
                    }

                }
                catch (Exception ex)
                {

                }

            }



            /// <summary>
            /// Announces a parameter changed in memory through the same MyGlobalEvent used during
            /// loading, paired with a new clsEEdata. A null parameter raises nothing.
            /// </summary>
            public static void ParameterUpdated(clsPar pp)
            {
                ParamEventArgs e1 = new ParamEventArgs();
                e1.eePar = pp;
                e1.eeData = new clsEEdata();
                if (e1.eePar != null)
                {
                    MyGlobalEvent.FireMyParamEvent(e1);
                }
            }

    }


}
