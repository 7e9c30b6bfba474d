/// <summary>
/// Each value is one command byte on the link, and all fit in 0x00 to 0xFF. C# accepts duplicate
/// enum values without complaint, so check any new code against the whole list.
/// </summary>
public enum myCMD
{ // new ms3 commands, movef from 'regular' to above 128
    TestBTCon = 0x96, // tests a bluetooth connection, returns 0x05 (remote is alive)
    MessageResp = 0x8C, // returns a message to the host
    BootDevice = 0x99, // reboot the device - hard reset
    DeviceStarted = 0xAA, // return from the device to the PC letting us know that the device is running
    DataReturn = 0x52, //Normal data return - sensors and everything
    LambdaReturn = 0x6C, //return PID parameters
    MiscREturn = 0x6D, //return Misc settings parameters
    Misc2REturn = 0x65, //return Misc2 settings parameters
    InjMapReturn = 0x66,  //return the Injection Table array
    /// <summary>
    /// The second-table codes sit together at 0xF5 to 0xF8, away from the first-table codes.
    /// </summary>
    Inj2MapReturn = 0xF5,  //return the Injection 2 Table array
    InjMapWriteReturn = 0x46,  //return the Injection Table array
    InjMap2WriteReturn = 0xF6,  //return the Injection 2 Table array
    IgnMapReturn = 0x61,  //return the Ignition Table array
    Ign2MapReturn = 0xF7,  //return the Ignition 2 Table array
    IgnMapWriteReturn = 0x41,  //return the Ignition Table array
    IgnMap2WriteReturn = 0xF8,  //return the Ignition 2 Table array
    FeaturesReturn = 0x79,  //return the features returnh, or '2'
    IgnitionDebug = 0x53,  //special display of ignition data (old mbd support mostly
    ScopeReturn = 0x73,  //return from a "oscilloscope"
    PIDActualsreturn = 0x70,  //return PID actual data (rpm and stuff)
    ReadEEreturn = 0x54, // an 8 bit value from EEPROM to return
    ReadEEreturn_16bit = 0x55,  //TunerEE implements this return.  Eventually move back to 54 - 16 bit only
    sparkPlugCleaning = 0x21, //Trigger a spark plug cleaning mode
    debugProtocol = 0x51, //To accommodate the next version, a new tab.
    ReadEE = 0x72, // read a value from EEPROM, answered by ReadEEreturn
    WriteEE = 0x77, // write a value to EEPROM
    CounterReturn = 0x63 // counter value from the device
}

/// <summary>
/// Map commands: read a map axis or row, write one map cell.
/// </summary>
public enum Command
{
    ELNEBEX_CMD_READ_LOADING = 102,
    ELNEBEX_CMD_WRITE_LOADING = 113
}
