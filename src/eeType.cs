/// <summary>
/// Seven type codes, numbered consecutively from 0x01 through 0x07.
/// </summary>
public enum eeType
{
    U8 = 0x01,
    U16 = 0x02,
    S16 = 0x03,
    U32 = 0x04,
    S32 = 0x05,
    SNG = 0x06,
    arr = 0x07
}
