/*
 * Names USB data header layouts; ABAB, the single member, is 0.
 */
namespace DeCoderLibrary
{
    public enum IdecodUSBMemoryStruct
    {

        ABAB = 0      // USB头格式


    }
}
