/*
 * An empty class with no fields or methods.
 */
namespace DeCoderLibrary
{
    public class LINParam
    {

    }

}
