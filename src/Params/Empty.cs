/*
 * Placeholder parameter type for RPCs such as sessioninfo that send no parameters.
 */
namespace LTBSDK.TW.Params
{
    using System.Runtime.Serialization;

    [DataContract]
    internal class Empty
    {
    }
}
