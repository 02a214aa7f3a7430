/*
 * Walks the Windows device tree through setupapi configuration-manager calls and requests ejection
 * of removable devices whose device ID matches a regular expression. The public Eject locates the
 * root of the tree and hands it to the private Eject. The private Eject reads each node's status
 * and device ID and recurses into the node's first child. It requests ejection when the node is
 * both removable and a match, then moves on to the next sibling. Both methods return -1 on a
 * failed call and 0 otherwise.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;

namespace DrareNo
{
    /// <summary>
    /// Provides Setupapi access to detect connection, disconnection of specific usb devices,
    /// and eject the usb storage device.
    /// </summary>
    public static class UsbToolkit
    {
        /// <summary>
        /// Result codes returned by the CM_ functions; CR_NO_SUCH_DEVNODE also marks the end of a
        /// child or sibling chain.
        /// </summary>
        private const int CR_SUCCESS = 0;
        private const int CR_NO_SUCH_DEVNODE = 13;
        /// <summary>
        /// Bit tested in the status word that CM_Get_DevNode_Status fills in.
        /// </summary>
        private const int DN_REMOVABLE = 0x00004000;

        /// <summary>
        /// The A entry points take ANSI strings, which matches DllImport's default string
        /// marshalling.
        /// </summary>
        [DllImport("setupapi.dll", EntryPoint = "CM_Request_Device_EjectA", SetLastError = true)]
        private static extern int CM_Request_Device_EjectA(int dnDevInst, ref int pVetoType, StringBuilder pszVetoName, int ulNameLength, int ulFlags);

        [DllImport("setupapi.dll", EntryPoint = "CM_Get_Sibling", SetLastError = true)]
        private static extern int CM_Get_Sibling(ref int pdnDevInst, int DevInst, int ulFlags);

        [DllImport("setupapi.dll", EntryPoint = "CM_Get_Child", SetLastError = true)]
        private static extern int CM_Get_Child(ref int pdnDevInst, int dnDevInst, int ulFlags);

        [DllImport("setupapi.dll", EntryPoint = "CM_Get_Device_IDA", SetLastError = true)]
        private static extern int CM_Get_Device_IDA(int dnDevInst, StringBuilder Buffer, int BufferLen, int ulFlags);

        [DllImport("setupapi.dll", EntryPoint = "CM_Get_Device_ID_Size", SetLastError = true)]
        private static extern int CM_Get_Device_ID_Size(ref int pulLen, int dnDevInst, int ulFlags);

        [DllImport("setupapi.dll", EntryPoint = "CM_Get_DevNode_Status", SetLastError = true)]
        private static extern int CM_Get_DevNode_Status(ref int pulStatus, ref int pulProblemNumber, int dnDevInst, int ulFlags);

        [DllImport("setupapi.dll", EntryPoint = "CM_Locate_DevNodeA", SetLastError = true)]
        private static extern int CM_Locate_DevNodeA(ref int pdnDevInst, string pDeviceID, int ulFlags);

        public static int Eject(String pattern)
        {
            // The pattern is matched against device ID strings and is not anchored unless it says
            // so, so a partial match is enough.
            Regex regex = new Regex(pattern);

            int deviceInstance = 0;
            // A null device ID asks for the root of the device tree.
            int result = CM_Locate_DevNodeA(ref deviceInstance, null, 0);
            if (result != CR_SUCCESS)
            {
                return -1;
            }

            return Eject(deviceInstance, regex);
        }

        /// <summary>
        /// This method will search for all removable devices matching the regular expression.
        /// It will eject those matching devices found.
        /// </summary>
        /// <param name="deviceInstance">The device instance.</param>
        /// <param name="myRegex">A regular expression</param>
        /// <returns></returns>
        private static int Eject(int deviceInstance, Regex myRegex)
        {
            int iStatus = 0;
            int iProblemNumber = 0;

            while (true)
            {
                int iResult = CM_Get_DevNode_Status(ref iStatus, ref iProblemNumber, deviceInstance, 0);

                if (iResult == CR_NO_SUCH_DEVNODE)
                {
                }
                else if (iResult != CR_SUCCESS)
                {
                    return -1;
                }

                int iBufferSize = 0;
                // The reported size excludes the terminating null, hence the +1 passed below; the
                // 10000-character capacity must cover that length.
                iResult = CM_Get_Device_ID_Size (ref iBufferSize, deviceInstance, 0);
                if (iResult != CR_SUCCESS)
                {
                    return -1;
                }

                StringBuilder stringBuilder = new StringBuilder ((int) 10000);
                iResult = CM_Get_Device_IDA(deviceInstance, stringBuilder, iBufferSize + 1, 0);
                if (iResult != CR_SUCCESS)
                {
                    return -1;
                }

                // A node with a nonzero problem number ends the walk of its whole sibling chain
                // with -1, before its children or later siblings are visited.
                if (iProblemNumber != 0)
                {
                    return -1;
                }

                int iChildDiReturn = 0;
                iResult = CM_Get_Child (ref iChildDiReturn, deviceInstance, 0);
                if (iResult == CR_NO_SUCH_DEVNODE)
                {
                }
                else
                {
                    if (iResult != CR_SUCCESS)
                    {
                        return -1;
                    }
                    // The child walk's return value is not used, so a failure inside a subtree
                    // stops only that subtree.
                    Eject(iChildDiReturn, myRegex);
                }

                bool bSuccess;
                int iSibDiReturn = 0;
                // The sibling handle is read before the ejection request for this node.
                iResult = CM_Get_Sibling(ref iSibDiReturn, deviceInstance, 0);
                if (iResult == CR_NO_SUCH_DEVNODE)
                {
                    bSuccess = false;
                }
                else
                {
                    if (iResult != CR_SUCCESS)
                    {
                        return -1;
                    }
                    bSuccess = true;
                }

                // Ejection is requested only when both hold: the removable status bit is set and
                // the regex matches the device ID.
                if ((iStatus & DN_REMOVABLE) != 0)
                {
                    if (myRegex.IsMatch(stringBuilder.ToString()))
                    {
                        int iVetoType = 0;
                        StringBuilder veto = new StringBuilder((int)1000);
                        // Neither the result nor the veto text is examined, so a refused ejection
                        // still ends in a return of 0.
                        iResult = CM_Request_Device_EjectA (deviceInstance, ref iVetoType, veto, 1000, 0);
                    }
                }

                if (!bSuccess)
                {
                    break;
                }
                // Siblings are walked by this loop and children by recursion, so the recursion
                // depth follows the depth of the tree.
                deviceInstance = iSibDiReturn;
            }

            return 0;
        }
    }
}
