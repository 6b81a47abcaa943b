using System.Collections;

namespace UpsControl.Communication.BlockLink
{
    /// <summary>
    /// The index table of the Communication library (name, index, write bytes, read bytes per
    /// entry) and the copy of it that the active device polls and decodes.
    /// </summary>
    public class BlocklinkIndex
    {
        public static ArrayList commonBlockLinkList = new global::Communication.BlocklinkIndex().Liste;
        public static ArrayList deviceBlockLinkList = new ArrayList();

        /// <summary>
        /// Removes the name's group of four entries; a name the list lacks is ignored.
        /// </summary>
        public static void Remove_fromDeviceBlockLinkList(string name)
        {
            int pos = deviceBlockLinkList.IndexOf(name);
            if (pos >= 0)
            {
                deviceBlockLinkList.RemoveRange(pos, 4);
            }
        }
    }
}
