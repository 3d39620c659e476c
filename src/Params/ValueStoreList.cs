/*
 * Parameters for valuestorelist, which send a fixed default application name unless the caller
 * changes it.
 */
namespace LTBSDK.TW.Params
{
    using System.Runtime.Serialization;

    [DataContract]
    public class ValueStoreList
    {
        [DataMember]
        public string appname = "Linguistic Toolbox";
    }
}
