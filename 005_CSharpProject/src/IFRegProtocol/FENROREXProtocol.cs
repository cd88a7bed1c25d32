using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.InteropServices;
using System.Diagnostics;
using log4net;

namespace IFRegProtocol
{
    /// <summary>
    /// FENROREX Protocol communication 
    /// </summary>
    public class FENROREXProtocol : NamedPipeClient.MessageBase
    {
        #region define
        private const string DLL_NAME = "IFRegLib.dll";

        /// <summary>
        /// Terminal ID passed to every encoding call in this class.
        /// </summary>
        private const byte TERM_ID = 0x99;				// TERM-ID
        /// <summary>
        /// Initial StringBuilder capacity for every encoded command. The DLL writes the command
        /// into this buffer, so it must hold the longest command.
        /// </summary>
        private const int BUF_SEND_SIZE = 4096;			// size of buffer for send(byte)
        private const int BUF_RECV_SIZE = 4096;			// size of buffer for receive(byte)

        private const int RET_FATAL = 6;				// return value: fatal
        private const int RET_NG = -9;                  // return value: NG
        private const int RET_ERR1 = -1;				// return value: error response 1 
        private const int RET_OK = 0;					// return value: normal end
        /// <summary>
        /// Paged inquiry calls return this when more data follows. Their loops call the DLL again
        /// until it returns RET_OK.
        /// </summary>
        private const int RET_CONTINUE = 1;				// return value: continue

        /// <summary>
        /// GetResType rates a reply starting with "#" as OK or ERR1 by its flag field. A reply
        /// starting with "&amp;" is always ERR2.
        /// </summary>
        private const string ERR_CHAR1 = "#";		    // error response 1 position 1 char   
        private const string ERR_CHAR2 = "&";			// error response 2 position 1 char 

        /// <summary>
        /// Mask tested on the two-hex-digit flag field of a "#" reply. Set means error response 1.
        /// </summary>
        private const int BIT_FLAG_128 = 0x80;			// bit flag 128

        #endregion  //end of define

        #region WindowsAPI
        [System.Runtime.InteropServices.DllImport("kernel32.dll", SetLastError = true)]
        public static extern IntPtr LocalFree(IntPtr hMem);
        #endregion //end of WindowsAPI

        #region API (DLL)
        /// <summary>
        /// inquire the size of buffer for send/receive
        /// </summary>
        /// <param name="pBufSend"> (OUT) buffer for send </param>
        /// <param name="typCtl"> (IN) type of controller </param>
        /// <param name="idTerm"> (IN) ID of terminal </param>
        /// <param name="sizByteSendable"> (IN) size of byte data sendable </param>
        /// <returns>NORMAL=0, FATAL=8, FUNC_ERR=-9 </returns>
        [DllImport(DLL_NAME, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int InqBufSizScif_IFReg([Out, MarshalAs(UnmanagedType.LPStr)]      StringBuilder pBufSend,
                                                                        byte typCtl, 
                                                                        byte idTerm, 
                                                                        uint sizByteSendable);

        /// <summary>
        /// inquire port data
        /// </summary>
        /// <param name="pBufSend"> (OUT) buffer for send </param>
        /// <param name="pNoPortNextTop"> (OUT) the port No. that follows next the received data </param>
        /// <param name="typCtl"> (IN) type of controller </param>
        /// <param name="sizByteReceivable"> (IN) size of byte data receivable </param>
        /// <param name="sizByteSendable"> (IN) size of byte data sendable </param>
        /// <param name="idTerm"> (IN) ID of terminal </param>
        /// <param name="noPortInqTop"> (IN) the port No. of inquire top </param>
        /// <param name="qntPortInq"> (IN) the quantity of port </param>
        /// <returns>NORMAL=0, MORE_DATA=1, FATAL=8, FUNC_ERR=-9 </returns>
        [DllImport(DLL_NAME, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int InqPort_IFReg([Out, MarshalAs(UnmanagedType.LPStr)]      StringBuilder pBufSend,
                                                                [In, Out,MarshalAs(UnmanagedType.SysInt)]   IntPtr pNoPortNextTop, 
                                                                byte typCtl, 
                                                                uint sizByteReceivable,
                                                                uint sizByteSendable, 
                                                                byte idTerm, 
                                                                short noPortInqTop, 
                                                                short qntPortInq);
        /// <summary>
        /// set port change condition
        /// </summary>
        /// <param name="pBufSend"> (OUT) buffer for send</param>
        /// <param name="typCtl"> (IN) type of controller</param>
        /// <param name="idTerm"> (IN) ID of terminal</param>
        /// <param name="sizByteSendable"> (IN) size of byte data sendable </param>
        /// <param name="noPortSetTop"> (IN) the port No. of set top </param>
        /// <param name="qntPortSet"> (IN) the quantity of set port </param>
        /// <param name="ptn"> (IN) output pattern</param>
        /// <returns>NORMAL=0, FATAL=8, FUNC_ERR=-9 </returns>
        [DllImport(DLL_NAME, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int SetCndSetPort_IFReg([Out, MarshalAs(UnmanagedType.LPStr)]      StringBuilder pBufSend,
                                                                        byte typCtl, 
                                                                        byte idTerm, 
                                                                        uint sizByteSendable,
                                                                        short noPortSetTop, 
                                                                        short qntPortSet, 
                                                                        uint ptn);
        /// <summary>
        /// command port change
        /// </summary>
        /// <param name="pBufSend"> (OUT) buffer for send</param>
        /// <param name="typCtl"> (IN) type of controller</param>
        /// <param name="idTerm"> (IN) ID of terminal</param>
        /// <param name="sizByteSendable"> (IN) size of byte data sendable </param>
        /// <returns>NORMAL=0, FATAL=8, FUNC_ERR=-9 </returns>
        [DllImport(DLL_NAME, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int CmndSetPort_IFReg([Out, MarshalAs(UnmanagedType.LPStr)]     StringBuilder pBufSend,
                                                           byte typCtl,
                                                           byte idTerm,
                                                           uint sizByteSendable);
        /// <summary>
        /// set the specified port on/off
        /// </summary>
        /// <param name="pBufSend"> (OUT) buffer for send</param>
        /// <param name="typCtl"> (IN) type of controller</param>
        /// <param name="idTerm"> (IN) ID of terminal</param>
        /// <param name="sizByteSendable"> (IN) size of byte data sendable </param>
        /// <param name="noPortSet">(IN) the  No. of port to set</param>
        /// <param name="state"> (IN) Output state of switch (state>0 then output on)</param>
        /// <returns>NORMAL=0, FATAL=8, FUNC_ERR=-9 </returns>
        [DllImport(DLL_NAME, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int SetPortOne_IFReg([Out, MarshalAs(UnmanagedType.LPStr)] StringBuilder pBufSend,
                                                            byte typCtl, 
                                                            byte idTerm, 
                                                            uint sizByteSendable, 
                                                            Int16 noPortSet, 
                                                            int state);
        /// <summary>
        /// inquire input port debug filter
        /// </summary>
        /// <param name="pBufSend"> (OUT) buffer for send </param>
        /// <param name="pNoPortNextTop"> (OUT) the port No. that follows next the received data </param>
        /// <param name="typCtl"> (IN) type of controller </param>
        /// <param name="sizByteReceivable"> (IN) size of byte data receivable </param>
        /// <param name="sizByteSendable"> (IN) size of byte data sendable </param>
        /// <param name="idTerm"> (IN) ID of terminal </param>
        /// <param name="noPortInqTop"> (IN) the port No. of inquire top </param>
        /// <param name="qntPortInq"> (IN) the quantity of port </param>
        /// <returns>NORMAL=0, MORE_DATA=1, FATAL=8, FUNC_ERR=-9 </returns>
        [DllImport(DLL_NAME, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int InqDbgFltrInPort_IFReg([Out, MarshalAs(UnmanagedType.LPStr)]      StringBuilder pBufSend,
                                                                   [In, Out, MarshalAs(UnmanagedType.SysInt)]   IntPtr pNoPortNextTop,
                                                                   byte typCtl,
                                                                   uint sizByteReceivable,
                                                                   uint sizByteSendable,
                                                                   byte idTerm,
                                                                   short noPortInqTop,
                                                                   short qntPortInq);
        /// <summary>
        /// set port debug filter change condition
        /// </summary>
        /// <param name="pBufSend"> (OUT) buffer for send</param>
        /// <param name="typCtl"> (IN) type of controller</param>
        /// <param name="idTerm"> (IN) ID of terminal</param>
        /// <param name="sizByteSendable"> (IN) size of byte data sendable </param>
        /// <param name="noPortSetTop"> (IN) the port No. of set top </param>
        /// <param name="qntPortSet"> (IN) the quantity of set port </param>
        /// <param name="ptn"> (IN) output pattern</param>
        /// <returns>NORMAL=0, FATAL=8, FUNC_ERR=-9 </returns>
        [DllImport(DLL_NAME, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int SetCndSetDbgFltrPort_IFReg([Out,MarshalAs(UnmanagedType.LPStr)]      StringBuilder pBufSend,
                                                                           byte typCtl,
                                                                           byte idTerm,
                                                                           uint sizByteSendable,
                                                                           short noPortSetTop,
                                                                           short qntPortSet,
                                                                           uint[] ptn);
        /// <summary>
        /// command port debug filter change
        /// </summary>
        /// <param name="pBufSend"> (OUT) buffer for send</param>
        /// <param name="typCtl"> (IN) type of controller</param>
        /// <param name="idTerm"> (IN) ID of terminal</param>
        /// <param name="sizByteSendable"> (IN) size of byte data sendable </param>
        /// <returns>NORMAL=0, FATAL=8, FUNC_ERR=-9 </returns>
        [DllImport(DLL_NAME, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int CmndSetDbgFltrPort_IFReg([Out, MarshalAs(UnmanagedType.LPStr)]    StringBuilder pBufSend,
                                                                         byte typCtl,
                                                                         byte idTerm,
                                                                         uint sizByteSendable);
        /// <summary>
        /// set the specified port debug filter on/off
        /// </summary>
        /// <param name="pBufSend"> (OUT) buffer for send</param>
        /// <param name="typCtl"> (IN) type of controller</param>
        /// <param name="idTerm"> (IN) ID of terminal</param>
        /// <param name="sizByteSendable"> (IN) size of byte data sendable </param>
        /// <param name="noPortSet">(IN) the  No. of port to set</param>
        /// <param name="state"> (IN) Output state of switch (state>0 then output on)</param>
        /// <returns>NORMAL=0, FATAL=8, FUNC_ERR=-9 </returns>
        [DllImport(DLL_NAME, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int SetDbgFltrPortOne_IFReg([Out,MarshalAs(UnmanagedType.LPStr)]      StringBuilder pBufSend,
                                                                        byte typCtl,
                                                                        byte idTerm,
                                                                        uint sizByteSendable,
                                                                        Int16 noPortSet,
                                                                        int state);
        /// <summary>
        /// set all port debug filter on/off
        /// </summary>
        /// <param name="pBufSend"> (OUT) buffer for send</param>
        /// <param name="typCtl"> (IN) type of controller</param>
        /// <param name="idTerm"> (IN) ID of terminal</param>
        /// <param name="sizByteSendable"> (IN) size of byte data sendable </param>
        /// <param name="typFltr">(IN) type of fillter
        ///                       =1:INPORT_DBG_FLTR_EN
        ///                       =2:INPORT_DBG_FLTR_EN_I </param>
        /// <param name="typInPort"> (IN) type of IN port   
        ///                          =1 :  ON
        ///                          =0 :  OFF</param>
        /// <returns>NORMAL=0, FATAL=8, FUNC_ERR=-9 </returns>
        [DllImport(DLL_NAME, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int SetDbgFltrPortAll_IFReg([Out, MarshalAs(UnmanagedType.LPStr)]      StringBuilder pBufSend,
                                                             byte typCtl,
                                                             byte idTerm,
                                                             uint sizByteSendable,
                                                             byte typFltr,
                                                             byte typInPort);
        /// <summary>
        /// inquire flag data
        /// </summary>
        /// <param name="pBufSend"> (OUT) buffer for send </param>
        /// <param name="typCtl"> (IN) type of controller </param>
        /// <param name="idTerm"> (IN) ID of terminal </param>
        /// <param name="sizByteSendable"> (IN) size of byte data sendable </param>
        /// <param name="noPrgInq"> (IN) programmer No. of inquire </param>
        /// <param name="noFlgInqTop"> (IN) flag No. of inquire top </param>
        /// <param name="qntFlgInq"> (IN) the quantity of flag to inquire</param>
        /// <returns>NORMAL=0, FATAL=8, FUNC_ERR=-9 </returns>
        [DllImport(DLL_NAME, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int InqFlg_IFReg([Out, MarshalAs(UnmanagedType.LPStr)]      StringBuilder pBufSend,
                                                          byte typCtl, 
                                                          byte idTerm, 
                                                          uint sizByteSendable,
                                                          Int16 noPrgInq,
                                                          ushort noFlgInqTop,
                                                          ushort qntFlgInq);
        /// <summary>
        /// set flag change condition
        /// </summary>
        /// <param name="pBufSend"> (OUT) buffer for send </param>
        /// <param name="typCtl"> (IN) type of controller </param>
        /// <param name="idTerm"> (IN) ID of terminal </param>
        /// <param name="sizByteSendable"> (IN) size of byte data sendable </param>
        /// <param name="noPrgSet"> (IN) programmer No. of set </param>
        /// <param name="noFlgSetTop"> (IN) flag No. of set top </param>
        /// <param name="qntFlgSet"> (IN) the quantity of flag to set</param>
        /// <param name="ptn"> (IN) output pattern</param>
        /// <returns>NORMAL=0, FATAL=8, FUNC_ERR=-9 </returns>
        [DllImport(DLL_NAME, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int SetCndSetFlg_IFReg([Out, MarshalAs(UnmanagedType.LPStr)] StringBuilder pBufSend,
                                                                byte typCtl, 
                                                                byte idTerm, 
                                                                uint sizByteSendable,
                                                                Int16 noPrgSet,
                                                                Int16 noFlgSetTop,
                                                                Int16 qntFlgSet,
                                                                uint ptn);
        /// <summary>
        /// command flag change
        /// </summary>
        /// <param name="pBufSend"> (OUT) buffer for send </param>
        /// <param name="typCtl"> (IN) type of controller </param>
        /// <param name="idTerm"> (IN) ID of terminal </param>
        /// <param name="sizByteSendable"> (IN) size of byte data sendable </param>
        /// <param name="noPrgSet"> (IN) programmer No. of set </param>
        /// <returns>NORMAL=0, FATAL=8, FUNC_ERR=-9 </returns>
        [DllImport(DLL_NAME, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int CmndSetFlg_IFReg([Out, MarshalAs(UnmanagedType.LPStr)]        StringBuilder pBufSend,
                                                              byte typCtl, 
                                                              byte idTerm, 
                                                              uint sizByteSendable,
                                                              Int16 noPrgSet);
        /// <summary>
        /// set the specified flag on/off
        /// </summary>
        /// <param name="pBufSend"> (OUT) buffer for send </param>
        /// <param name="typCtl"> (IN) type of controller </param>
        /// <param name="idTerm"> (IN) ID of terminal </param>
        /// <param name="sizByteSendable"> (IN) size of byte data sendable </param>
        /// <param name="noPrgSet"> (IN) programmer No. of set </param>
        /// <param name="noFlgSet"> (IN) flag No. of set </param>
        /// <param name="state"> (IN) Output state of switch (state>0 then output on)</param>
        /// <returns>NORMAL=0, FATAL=8, FUNC_ERR=-9 </returns>
        [DllImport(DLL_NAME, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int SetFlgOne_IFReg([Out, MarshalAs(UnmanagedType.LPStr)]  StringBuilder pBufSend,
                                                             byte typCtl, 
                                                             byte idTerm, 
                                                             uint sizByteSendable,
                                                             Int16 noPrgSet,
                                                             Int16 noFlgSet,
                                                             int state);
        /// <summary>
        /// inquire integer variable data
        /// </summary>
        /// <param name="pBufSend"> (OUT) buffer for send </param>
        /// <param name="pNoVarNextTop"> (OUT) the variable No. that follows next the received data </param>
        /// <param name="typCtl"> (IN) type of controller </param>
        /// <param name="sizByteReceivable"> (IN) size of byte data receivable </param>
        /// <param name="sizByteSendable"> (IN) size of byte data sendable </param>
        /// <param name="idTerm"> (IN) ID of terminal </param>
        /// <param name="noPrgInq"> (IN) programmer No. of inquire </param>
        /// <param name="noVarInqTop"> (IN) variable No. of inquire top </param>
        /// <param name="qntVarInq"> (IN) the quantity of variable to inquire </param>
        /// <returns>NORMAL=0, MORE_DATA=1, FATAL=8, FUNC_ERR=-9 </returns>
        [DllImport(DLL_NAME, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int InqVarItg_IFReg([Out,MarshalAs(UnmanagedType.LPStr)] StringBuilder pBufSend,
                                                         [In, Out, MarshalAs(UnmanagedType.SysInt)] IntPtr pNoVarNextTop, 
                                                         byte typCtl, 
                                                         uint sizByteReceivable,
                                                         uint sizByteSendable,
                                                         byte idTerm, 
                                                         Int16 noPrgInq,    
                                                         Int16 noVarInqTop, 
                                                         Int16 qntVarInq);
        /// <summary>
        /// inquire real variable data
        /// </summary>
        /// <param name="pBufSend"> (OUT) buffer for send </param>
        /// <param name="pNoVarNextTop"> (OUT) the variable No. that follows next the received data </param>
        /// <param name="typCtl"> (IN) type of controller </param>
        /// <param name="sizByteReceivable"> (IN) size of byte data receivable </param>
        /// <param name="sizByteSendable"> (IN) size of byte data sendable </param>
        /// <param name="idTerm"> (IN) ID of terminal </param>
        /// <param name="noPrgInq"> (IN) programmer No. of inquire </param>
        /// <param name="noVarInqTop"> (IN) variable No. of inquire top </param>
        /// <param name="qntVarInq"> (IN) the quantity of variable to inquire </param>
        /// <returns>NORMAL=0, MORE_DATA=1, FATAL=8, FUNC_ERR=-9 </returns>
        [DllImport(DLL_NAME, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int InqVarReal_IFReg([Out, MarshalAs(UnmanagedType.LPStr)]       StringBuilder pBufSend,
                                                          [In, Out, MarshalAs(UnmanagedType.SysInt)]    IntPtr pNoVarNextTop,
                                                          byte typCtl, 
                                                          uint sizByteReceivable,
                                                          uint sizByteSendable,
                                                          byte idTerm, 
                                                          short noPrgInq, 
                                                          short noVarInqTop, 
                                                          short qntVarInq);
        /// <summary>
        /// set integer variable data
        /// </summary>
        /// <param name="pBufSend"> (OUT) buffer for send </param>
        /// <param name="pNoVarNextTop"> (OUT) the variable No. that follows next the sent data </param>
        /// <param name="typCtl"> (IN) type of controller </param>
        /// <param name="idTerm"> (IN) ID of terminal </param>
        /// <param name="sizByteSendable"> (IN) size of byte data sendable </param>
        /// <param name="noPrgSet"> (IN) programmer No. of inquire </param>
        /// <param name="noVarSetTop"> (IN) variable No. of inquire top </param>
        /// <param name="qntVarSet"> (IN) the quantity of variable to set </param>
        /// <param name="pSrc"> (IN) buffer for source</param>
        /// <returns>NORMAL=0, MORE_DATA=1, FATAL=8, FUNC_ERR=-9 </returns>
        [DllImport(DLL_NAME, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int SetVarItg_IFReg([Out, MarshalAs(UnmanagedType.LPStr)]        StringBuilder pBufSend,
                                                         [In, Out, MarshalAs(UnmanagedType.SysInt)] IntPtr pNoVarNextTop, 
                                                         byte typCtl, 
                                                         byte idTerm,
                                                         uint sizByteSendable,
                                                         short noPrgSet,
                                                         short noVarSetTop, 
                                                         short qntVarSet, 
                                                         IntPtr pSrc);
        /// <summary>
        /// set real variable data
        /// </summary>
        /// <param name="pBufSend"> (OUT) buffer for send </param>
        /// <param name="pNoVarNextTop"> (OUT) the variable No. that follows next the sent data </param>
        /// <param name="typCtl"> (IN) type of controller </param>
        /// <param name="idTerm"> (IN) ID of terminal </param>
        /// <param name="sizByteSendable"> (IN) size of byte data sendable </param>
        /// <param name="noPrgSet"> (IN) programmer No. of inquire </param>
        /// <param name="noVarSetTop"> (IN) variable No. of inquire top </param>
        /// <param name="qntVarSet"> (IN) the quantity of variable to set </param>
        /// <param name="pSrc"> (IN) buffer for source</param>
        /// <returns>NORMAL=0, MORE_DATA=1, FATAL=8, FUNC_ERR=-9 </returns>
        [DllImport(DLL_NAME, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int SetVarReal_IFReg([Out, MarshalAs(UnmanagedType.LPStr)]        StringBuilder pBufSend,
                                                          [In, Out, MarshalAs(UnmanagedType.SysInt)] IntPtr pNoVarNextTop, 
                                                          byte typCtl, 
                                                          byte idTerm,
                                                          uint sizByteSendable,
                                                          short noPrgSet,
                                                          short noVarSetTop, 
                                                          short qntVarSet, 
                                                          IntPtr pSrc);
        /// <summary>
        /// search command or answer table for the response/report of FENROREX PROTOCOL
        /// </summary>
        /// <param name="pTblDat"> (OUT) command or answer table </param>
        /// <param name="pTopStrPrt"> (IN) the first address of response/report of FENROREX PROTOCOL </param>
        /// <returns>NORMAL=0, FUNC_ERR=-9 </returns>
        [DllImport(DLL_NAME, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int SearchTblFromFENROREXPrtIFReg(  [Out] IntPtr pTblDat,
                                                            [In] StringBuilder pTopStrPrt);
        /// <summary>
        ///  analyze error response/report of FENROREX PROTOCOL
        /// </summary>
        /// <param name="ppDst"> (OUT) buffer of analysis data</param>
        /// <param name="pNoErr"> (OUT) error No. </param>
        /// <param name="pNoErrDtl"> (OUT) error No. (in details) </param>
        /// <param name="typCtl"> (IN) type of controller </param>
        /// <param name="pRcvDat"> (IN) buffer for received</param>
        /// <returns>NORMAL=0, FUNC_ERR=-9 </returns>
        [DllImport(DLL_NAME, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int FncAnalyzeRspErr_IFReg(out IntPtr ppDst, 
                                                                [Out] IntPtr pNoErr,
                                                                [Out] IntPtr pNoErrDtl,
                                                                byte typCtl, 
                                                                StringBuilder pRcvDat);
        /// <summary>
        /// inquire break point
        /// </summary>
        /// <param name="pBufSend"> (OUT) buffer for send </param>
        /// <param name="typCtl"> (IN) type of controller </param>
        /// <param name="idTerm"> (IN) ID of terminal </param>
        /// <param name="sizByteSendable"> (IN) size of byte data sendable </param>
        /// <param name="noPrg"> (IN) the Nos. of program </param>
        /// <returns>NORMAL=0, FATAL=8, FUNC_ERR=-9 </returns>
        [DllImport(DLL_NAME, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int InqBrkPnt_IFReg([Out, MarshalAs(UnmanagedType.LPStr)]      StringBuilder pBufSend,
                                                             byte typCtl, 
                                                             byte idTerm, 
                                                             uint sizByteSendable,
                                                             Int16 noPrg);
        /// <summary>
        /// set break point
        /// </summary>
        /// <param name="pBufSend"> (OUT) buffer for send </param>
        /// <param name="typCtl"> (IN) type of controller </param>
        /// <param name="idTerm"> (IN) ID of terminal </param>
        /// <param name="sizByteSendable"> (IN) size of byte data sendable </param>
        /// <param name="noPrg"> (IN) the Nos. of program </param>
        /// <param name="brkPnt"> (IN) the Nos. of step in the program which create a break
        ///                            the size of array = 10 
        ///                            stepNo return = 0 : the break has been canceled
        ///                            stepNo return = -1 : the break is invalid</param>
        /// <returns>NORMAL=0, FATAL=8, FUNC_ERR=-9 </returns>
        [DllImport(DLL_NAME, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int SetBrkPnt_IFReg([Out, MarshalAs(UnmanagedType.LPStr)]     StringBuilder pBufSend,
                                                            byte typCtl, 
                                                            byte idTerm, 
                                                            uint sizByteSendable,
                                                            Int16 noPrg,
                                                            short[] brkPnt);
        /// <summary>
        /// execute program
        /// </summary>
        /// <param name="pBufSend"> (OUT) buffer for send </param>
        /// <param name="typCtl"> (IN) type of controller </param>
        /// <param name="idTerm"> (IN) ID of terminal </param>
        /// <param name="sizByteSendable"> (IN) size of byte data sendable </param>
        /// <param name="noPrg"> (IN) the Nos. of program</param>
        /// <returns>NORMAL=0, FATAL=8, FUNC_ERR=-9 </returns>
        [DllImport(DLL_NAME,CharSet = CharSet.Ansi ,CallingConvention = CallingConvention.StdCall)]
        public static extern int ExecPrg_IFReg([Out, MarshalAs(UnmanagedType.LPStr)]    StringBuilder pBufSend,
                                                       byte typCtl, 
                                                       byte idTerm, 
                                                       uint sizByteSendable,
                                                       Int16 noPrg);
        /// <summary>
        /// execute step program
        /// </summary>
        /// <param name="pBufSend"> (OUT) buffer for send </param>
        /// <param name="typCtl"> (IN) type of controller </param>
        /// <param name="idTerm"> (IN) ID of terminal </param>
        /// <param name="sizByteSendable"> (IN) size of byte data sendable </param>
        /// <param name="noPrg"> (IN) the Nos. of program </param>
        /// <returns>NORMAL=0, FATAL=8, FUNC_ERR=-9 </returns>
        [DllImport(DLL_NAME, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int ExecStepPrg_IFReg([Out, MarshalAs(UnmanagedType.LPStr)]           StringBuilder pBufSend, 
                                                               byte typCtl, 
                                                               byte idTerm, 
                                                               uint sizByteSendable,
                                                               Int16 noPrg);
        /// <summary>
        /// restart program
        /// </summary>
        /// <param name="pBufSend"> (OUT) buffer for send </param>
        /// <param name="typCtl"> (IN) type of controller </param>
        /// <param name="idTerm"> (IN) ID of terminal </param>
        /// <param name="sizByteSendable"> (IN) size of byte data sendable </param>
        /// <param name="noPrg"> (IN) the Nos. of program </param>
        /// <returns>NORMAL=0, FATAL=8, FUNC_ERR=-9 </returns>
        [DllImport(DLL_NAME, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int RestartPrg_IFReg([Out, MarshalAs(UnmanagedType.LPStr)]          StringBuilder pBufSend,
                                                              byte typCtl, 
                                                              byte idTerm, 
                                                              uint sizByteSendable,
                                                              Int16 noPrg);
        /// <summary>
        /// pause program
        /// </summary>
        /// <param name="pBufSend"> (OUT) buffer for send </param>
        /// <param name="typCtl"> (IN) type of controller </param>
        /// <param name="idTerm"> (IN) ID of terminal </param>
        /// <param name="sizByteSendable"> (IN) size of byte data sendable </param>
        /// <param name="noPrg"> (IN) the Nos. of program </param>
        /// <returns>NORMAL=0, FATAL=8, FUNC_ERR=-9 </returns>
        [DllImport(DLL_NAME, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int PausePrg_IFReg([Out, MarshalAs(UnmanagedType.LPStr)]     StringBuilder pBufSend, 
                                                            byte typCtl, 
                                                            byte idTerm, 
                                                            uint sizByteSendable, 
                                                            Int16 noPrg);
        /// <summary>
        /// stop program
        /// </summary>
        /// <param name="pBufSend"> (OUT) buffer for send </param>
        /// <param name="typCtl"> (IN) type of controller </param>
        /// <param name="idTerm"> (IN) ID of terminal </param>
        /// <param name="sizByteSendable"> (IN) size of byte data sendable </param>
        /// <param name="noPrg"> (IN) the Nos. of program </param>
        /// <returns>NORMAL=0, FATAL=8, FUNC_ERR=-9 </returns>
        [DllImport(DLL_NAME, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int StopPrg_IFReg([Out, MarshalAs(UnmanagedType.LPStr)]    StringBuilder pBufSend,
                                                           byte typCtl, 
                                                           byte idTerm, 
                                                           uint sizByteSendable, 
                                                           Int16 noPrg);
        /// <summary>
        /// stop all program
        /// </summary>
        /// <param name="pBufSend"> (OUT) buffer for send </param>
        /// <param name="typCtl"> (IN) type of controller </param>
        /// <param name="idTerm"> (IN) ID of terminal </param>
        /// <param name="sizByteSendable"> (IN) size of byte data sendable </param>
        /// <returns>NORMAL=0, FATAL=8, FUNC_ERR=-9 </returns>
        [DllImport(DLL_NAME, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int StopPrgAll_IFReg([Out, MarshalAs(UnmanagedType.LPStr)]    StringBuilder pBufSend,
                                                              byte typCtl, 
                                                              byte idTerm, 
                                                              uint sizByteSendable);
        /// <summary>
        /// inquire task status
        /// </summary>
        /// <param name="pBufSend"> (OUT) buffer for send </param>
        /// <param name="typCtl"> (IN) type of controller </param>
        /// <param name="idTerm"> (IN) ID of terminal </param>
        /// <param name="sizByteSendable"> (IN) size of byte data sendable </param>
        /// <param name="idTskTopInq"> (IN) task No. of inquire top </param>
        /// <param name="qntTskInq"> (IN) the quantity of task to inquire </param>
        /// <returns>NORMAL=0, FATAL=8, FUNC_ERR=-9 </returns>
        [DllImport(DLL_NAME, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int InqStatTsk_IFReg([Out, MarshalAs(UnmanagedType.LPStr)]    StringBuilder pBufSend, 
                                                              byte typCtl, 
                                                              byte idTerm, 
                                                              uint sizByteSendable,
                                                              byte idTskTopInq,
                                                              byte qntTskInq);
        /// <summary>
        /// inquire the program status
        /// </summary>
        /// <param name="pBufSend"> (OUT) buffer for send </param>
        /// <param name="pNoPrgNextTop"> (OUT) the program No. that follows next the received data</param>
        /// <param name="typCtl"> (IN) type of controller </param>
        /// <param name="sizByteReceivable"> (IN) size of byte data receivable </param>
        /// <param name="sizByteSendable"> (IN) size of byte data sendable </param>
        /// <param name="idTerm"> (IN) ID of terminal </param>
        /// <param name="noPrgInqTop"> (IN) the program No. of inquire top</param>
        /// <param name="qntPrgInq"> (IN) the quantity of program to inquire </param>
        /// <returns>NORMAL=0, MORE_DATA=1, FATAL=8, FUNC_ERR=-9 </returns>
        [DllImport(DLL_NAME, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int InqStatPrg_IFReg([Out, MarshalAs(UnmanagedType.LPStr)]    StringBuilder pBufSend,
                                                              [In, Out, MarshalAs(UnmanagedType.SysInt)] IntPtr pNoPrgNextTop, 
                                                              byte typCtl, 
                                                              uint sizByteReceivable,
                                                              uint sizByteSendable,
                                                              byte idTerm, 
                                                              Int16 noPrgInqTop, 
                                                              Int16 qntPrgInq);
        #endregion  //end of API (DLL)

        /// <summary>
        /// Signature of the receive-analysis function taken from the command table. It decodes a
        /// reply and returns the analysis data through ppDst.
        /// </summary>
        private delegate int FuncRcv(out IntPtr ppDst, byte typCtl, StringBuilder pRcvDat);

        #region Structure
        /// <summary>
        /// formulation of analysis data
        /// </summary>
        private struct SDatAnalysisIFReg
        {
            /// <summary>
            /// The layout must match the DLL's analysis structure, because Marshal.PtrToStructure
            /// copies it from native memory.
            /// </summary>
            public ushort IdFnc;				// function ID
            public UDatAnalysisIFReg Dat;		    // analysis data
        }
        /// <summary>
        /// union :analysis data
        /// </summary>
        [StructLayout(LayoutKind.Explicit)]
        private struct UDatAnalysisIFReg
        {
            /// <summary>
            /// All three arrays start at offset 0, so they are views of the same 1024 bytes: 256 ×
            /// 4, 512 × 2 and 1024 × 1. The code in this class reads only ULONG.
            /// </summary>
            [FieldOffset(0),MarshalAs(UnmanagedType.ByValArray, SizeConst=256)]
            public uint[]  ULONG;  	    // unsigned long(4byte)
            [FieldOffset(0), MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
            public ushort[] USHORT;	    // unsigned short(2byte)
            [FieldOffset(0), MarshalAs(UnmanagedType.ByValArray, SizeConst = 1024)]
            public byte[] BYTE;	        // byte(1byte)
        }

        /// <summary>
        /// table of command or answer table
        /// </summary>
        private struct STblIdFncIFReg
        {
            /// <summary>
            /// Field order and sizes must match the DLL's table entry.
            /// SearchTblFromFENROREXPrtIFReg writes that entry into memory sized by Marshal.SizeOf
            /// of this struct.
            /// </summary>
            public ushort IdFnc;							// function ID
            public ushort IdFieldTop;						// the ID of top of data 
            public ushort IdFieldBtm;						// the ID of end of data 
            /// <summary>
            /// Marshalled from a native function pointer. A null entry means the command has no
            /// reply analysis, and AnalyzeFENROREXProtocol then returns NG even for an OK reply.
            /// </summary>
            public FuncRcv funcRcv;						// the function of received data analysi
            public ushort ValueTimeOut;					// value of timeout
            public byte TypSioCmnd;						// type of serial command 
            public byte FlgRsp;							// a response flag
        }

        #endregion  //end of Structure

        #region enumaration
        // result from analyzing received data
        public enum RES_TYPE
        {
            /// <summary>
            /// NG covers every failure that is not a classified reply: unknown command, unreadable
            /// reply or failed analysis.
            /// </summary>
            NG = -1,            // fuction error
            OK = 0,	 // normal end
            ERR1 = 1,// error response 1 
            ERR2 = 2,           // error response 2 
            FATAL = 3, // fatal
            /// <summary>
            /// Set when the pipe reports the exchange as canceled.
            /// </summary>
            CANCEL = 4,          // cancel
        }
        #endregion

        /// <summary>
        /// Queue priority of each command on the pipe. Program control is High, port, flag and
        /// variable inquiries are Normal, and everything else is Low. GetPriority gives Low to
        /// commands missing from this table.
        /// </summary>
        private static readonly Dictionary<CommandType, NamedPipeClient.Priority> CommandPriority = new Dictionary<CommandType, NamedPipeClient.Priority>()
        {
            { CommandType.InqBufSizScif,      NamedPipeClient.Priority.Low},
            { CommandType.InqPort,            NamedPipeClient.Priority.Normal},
            { CommandType.SetCndSetPort,      NamedPipeClient.Priority.Low},
            { CommandType.CmndSetPort,        NamedPipeClient.Priority.Low},
            { CommandType.SetPortOne,         NamedPipeClient.Priority.Low},
            { CommandType.InqDbgFltrInPort,   NamedPipeClient.Priority.Normal},
            { CommandType.SetCndSetDbgFltrPort,NamedPipeClient.Priority.Low},
            { CommandType.CmndSetDbgFltrPort, NamedPipeClient.Priority.Low},
            { CommandType.SetDbgFltrPortOne,  NamedPipeClient.Priority.Low},
            { CommandType.SetDbgFltrPortAll,  NamedPipeClient.Priority.Low},
            { CommandType.InqFlg,             NamedPipeClient.Priority.Normal},
            { CommandType.SetCndSetFlg,       NamedPipeClient.Priority.Low},
            { CommandType.CmndSetFlg,         NamedPipeClient.Priority.Low},
            { CommandType.SetFlgOne,          NamedPipeClient.Priority.Low},
            { CommandType.InqVarItg,          NamedPipeClient.Priority.Normal},
            { CommandType.InqVarReal,         NamedPipeClient.Priority.Normal},
            { CommandType.SetVarItg,          NamedPipeClient.Priority.Low},
            { CommandType.SetVarReal,         NamedPipeClient.Priority.Low},
            { CommandType.InqBrkPnt,          NamedPipeClient.Priority.Low},
            { CommandType.SetBrkPnt,          NamedPipeClient.Priority.Low},
            { CommandType.ExecPrg,            NamedPipeClient.Priority.High},
            { CommandType.ExecStepPrg,        NamedPipeClient.Priority.High},
            { CommandType.RestartPrg,         NamedPipeClient.Priority.High},
            { CommandType.PausePrg,           NamedPipeClient.Priority.High},
            { CommandType.StopPrg,            NamedPipeClient.Priority.High},
            { CommandType.StopPrgAll,         NamedPipeClient.Priority.High},
            { CommandType.InqStatTsk,         NamedPipeClient.Priority.Low},
            { CommandType.InqStatPrg,         NamedPipeClient.Priority.Low},
            { CommandType.InqInfoErrPrg,      NamedPipeClient.Priority.Low},
        };

        /// <summary>
        /// get the priority of the command
        /// </summary>
        /// <param name="type"> (IN) type of command </param>
        /// <returns> the priority (Low if the command is not registered) </returns>
        public NamedPipeClient.Priority GetPriority(CommandType type)
        {
            NamedPipeClient.Priority priority;
            if (!CommandPriority.TryGetValue(type, out priority))
            {
                priority = NamedPipeClient.Priority.Low;
            }
            return priority;
        }

        #region Variables
        /// <summary>
        /// variable-type of controller
        /// </summary>
        private byte TYPE_CTL = SelCommon.Models.StartupData.MasterControllerNumInByte; 

        /// <summary>
        /// masks for the value of task status
        /// </summary>
        private uint TaskStatusPauseBitMask  = 8;    // 4bit = pause
        /// <summary>
        /// The program No. sits in bits 20–31. GetProgramNo masks with this value and shifts right
        /// by 20.
        /// </summary>
        private uint TaskStatusPrgNoBitMask = 0xFFF00000; // 12bit = program No.

        /// <summary>
        /// the value of size of buffer for send
        /// </summary>
        public static uint SendableByteSize { get; set; }
        /// <summary>
        /// the value of size of buffer for receive
        /// </summary>
        public static uint ReceivableByteSize { get; set; }   
        #endregion

        private static readonly log4net.ILog _log = Common.Logger.GetLogger();

        #region operation

        /// <summary>
        /// constructor 
        /// </summary>
        public FENROREXProtocol( )
        {

        }   

        /// <summary>
        /// Get response type
        /// </summary>
        /// <param name="str"> (IN) received data </param>
        /// <returns> the response type </returns>
        private RES_TYPE GetResType(string str)
        {
            // Starts as NG, so replies shorter than 8 characters, replies with an unknown lead
            // character and replies with a non-hex flag field are all rejected.
            RES_TYPE res = RES_TYPE.NG;
            // The length check also guards Substring(6, 2) below. An "&" reply shorter than 8
            // characters therefore gives NG, not ERR2.
            if ((string.IsNullOrEmpty(str) == false) && (str.Length >= 8))
            {
                string ch = str.Substring(0, 1);
                if (ch == ERR_CHAR1)
                {
                    // Characters 6–7 are read as a hex byte. For example, "80" or "C1" has bit
                    // 0x80 set and gives ERR1, while "00" or "7F" gives OK.
                    string sum = str.Substring(6, 2);
                    int Ret = 0;
                    if (Int32.TryParse(sum, System.Globalization.NumberStyles.AllowHexSpecifier, System.Globalization.CultureInfo.InvariantCulture, out Ret))
                    {
                        if ((Ret & BIT_FLAG_128) == 0)
                        {
                            res = RES_TYPE.OK;
                        }
                        else
                        {
                            res = RES_TYPE.ERR1;
                        }
                    }
                }
                else if (ch == ERR_CHAR2)
                {
                    res = RES_TYPE.ERR2;
                }
            }
            return res;
        }

        /// <summary>
        /// Reads characters 3–5 of an error reply as a hex number, e.g. "1A2" → 0x1A2 = 418.
        /// Returns 0 for null, empty or shorter input, or when the field is not hex.
        /// </summary>
        private int GetErrCode(string str)
        {
            int code = 0;
            if (string.IsNullOrEmpty(str) == false)
            {
                if (str.Length >= 6)
                {
                    string sum = str.Substring(3, 3);
                    Int32.TryParse(sum, System.Globalization.NumberStyles.HexNumber, System.Globalization.NumberFormatInfo.InvariantInfo, out code);
                }
            }
            return code;
        }

        /// <summary>
        /// Analyze receivedata of FENROREX protocol
        /// </summary>
        /// <param name="dataFormat">data format of received data</param>
        /// <param name="bufSend"> (IN) the data to send </param>
        /// <param name="priority"> (IN) priority of the command </param>
        /// <param name="sdat"> (OUT) the SDatAnalysisIFReg, the result </param>
        /// <param name="errNo"> (OUT) error No. </param>
        /// <returns> the response type,  RES_TYPE.OK：Normal end (ACK) , RES_TYPE.ERR1: Error response 1 (NAK) </returns>
        private RES_TYPE AnalyzeFENROREXProtocol(string dataFormat, StringBuilder bufSend, NamedPipeClient.Priority priority, ref SDatAnalysisIFReg sdat, out UInt16 errNo)
        {
            // Stays NG unless a reply is classified. sdat is overwritten only after a successful
            // analysis of an OK reply or a successful error analysis of an ERR1 reply. errNo stays
            // 0 except for ERR1 and ERR2.
            RES_TYPE res = RES_TYPE.NG;
            errNo = 0;
            STblIdFncIFReg TblIdFnc = new STblIdFncIFReg();

            IntPtr hTmp = IntPtr.Zero;
            try
            {
                // Buffer for the command table entry. The outer finally frees it on every path.
                hTmp = Marshal.AllocCoTaskMem(Marshal.SizeOf(TblIdFnc));

                // The table entry is found from the encoded command text, so bufSend must already
                // hold the output of an encoding call.
                if (SearchTblFromFENROREXPrtIFReg(hTmp, bufSend) == RET_OK)
                {
                    TblIdFnc = (STblIdFncIFReg)Marshal.PtrToStructure(hTmp, typeof(STblIdFncIFReg));
                    string rcvData = string.Empty;
                    string sendData = bufSend.ToString();
                    bool isFatalError;
                    bool isCanceled;
                    // Sends the command and waits for the reply on the pipe. When this returns
                    // false, isFatalError is checked first, then isCanceled; if neither is set,
                    // the result stays NG.
                    if (pipeControl.SendAndReceiveData(dataFormat, sendData, priority, out rcvData, out isFatalError, out isCanceled))
                    {
                        RES_TYPE resType = GetResType(rcvData);
                        if (resType == RES_TYPE.OK)
                        {
                            // normal end：OK
                            if (TblIdFnc.funcRcv != null)
                            {
                                // analyze the received data 
                                // port No. will be set at a pinter of next port No (return)

                                IntPtr lpDst = IntPtr.Zero;
                                try
                                {
                                    StringBuilder bufRcvDat = new StringBuilder(rcvData);
                                    // The analysis function returns the decoded data through
                                    // lpDst. A non-OK result keeps res at NG and leaves sdat
                                    // unchanged.
                                    int iRes = TblIdFnc.funcRcv(out lpDst, TYPE_CTL, bufRcvDat);
                                    if (iRes == RET_OK)
                                    {
                                        // The union is copied out of native memory here, and
                                        // callers read only this managed copy.
                                        sdat = (SDatAnalysisIFReg)Marshal.PtrToStructure(lpDst, typeof(SDatAnalysisIFReg));
                                        res = RES_TYPE.OK;
                                    }
                                    else
                                    {
                                        _log.Error(string.Format("funcRcv failed.({0})", iRes));
                                    }
                                }
                                catch (Exception err)
                                {
                                    _log.Error(string.Format("{0}", err.Message));
                                }
                            }
                        }
                        else
                        {
                            // error end：RES_TYPE.ERR1
                            if (resType == RES_TYPE.ERR1)
                            {
                                IntPtr lpDst = IntPtr.Zero;
                                IntPtr pNoErr = IntPtr.Zero;
                                IntPtr pNoErrDtl = IntPtr.Zero;
                                // Two bytes each for the error No. and the detail No. written by
                                // FncAnalyzeRspErr_IFReg. The finally below frees both.
                                pNoErr = Marshal.AllocCoTaskMem(2);
                                pNoErrDtl = Marshal.AllocCoTaskMem(2);
                                try
                                {
                                    StringBuilder bufRcvDat = new StringBuilder(rcvData);
                                    // ERR1 is returned only after the error analysis succeeds,
                                    // which is why SetErrorData can read sdat.Dat.ULONG for ERR1.
                                    if (FncAnalyzeRspErr_IFReg(out lpDst, pNoErr, pNoErrDtl, TYPE_CTL, bufRcvDat) == RET_OK)
                                    {
                                        sdat = (SDatAnalysisIFReg)Marshal.PtrToStructure(lpDst, typeof(SDatAnalysisIFReg));
                                        res = RES_TYPE.ERR1;
                                        errNo = (UInt16)Marshal.PtrToStructure(pNoErr, typeof(UInt16));
                                        UInt16 suberr = (UInt16)Marshal.PtrToStructure(pNoErrDtl, typeof(UInt16));
                                        _log.ErrorFormat("Analyze error response: ErrNo={0:X}h ErrNoDtl={1:X}h", errNo, suberr);
                                    }
                                    else
                                    {
                                        _log.Error("FncAnalyzeRspErr_IFReg error");
                                    }
                                }
                                catch (Exception err)
                                {
                                    _log.Error(err.Message);
                                }
                                finally
                                {
                                    if (pNoErr != IntPtr.Zero)
                                    {
                                        Marshal.FreeCoTaskMem(pNoErr);
                                    }
                                    if (pNoErrDtl != IntPtr.Zero)
                                    {
                                        Marshal.FreeCoTaskMem(pNoErrDtl);
                                    }
                                }
                            }
                            // ERR2 has no DLL analysis. The error No. is parsed from the reply
                            // text, and sdat keeps its incoming value.
                            if (resType == RES_TYPE.ERR2)
                            {
                                errNo = (UInt16)GetErrCode(rcvData);
                                res = RES_TYPE.ERR2;
                                _log.ErrorFormat("resType == RES_TYPE.ERR2 errNo={0:X}h", errNo);
                            }
                        }
                    }
                    else
                    {
                        // A fatal flag wins over cancel when both are set.
                        if (isFatalError)
                        {
                            // fatal error
                            res = RES_TYPE.FATAL;
                            _log.Error("fatal error");
                        }
                        else if (isCanceled)
                        {
                            // cancel
                            res = RES_TYPE.CANCEL;
                        }
                    }
                }
                else
                {
                    _log.Error("SearchTblFromFENROREXPrtIFReg error");
                }
            }
            catch (Exception err)
            {
                _log.Error(string.Format("{0}", err.Message));
            }
            finally
            {
                if (hTmp != IntPtr.Zero)
                {
                    Marshal.FreeCoTaskMem(hTmp);
                }
            }
            return res;
        }

        /// <summary>
        /// Maps a non-OK result to an ErrorData. FATAL, ERR1 and ERR2 get their own types, while NG
        /// and CANCEL both become Failure. Only CANCEL is logged below error level.
        /// </summary>
        private ErrorData SetErrorData(RES_TYPE resType, CommandType comType, SDatAnalysisIFReg sdat, UInt16 errNo)
        {
            ErrorData err = null;
            if (resType == RES_TYPE.FATAL)
            {
                // send error
                err = new ErrorData(comType, ErrorType.FatalError);
            }
            else if (resType == RES_TYPE.ERR1)
            {
                // error response 1
                err = new ErrorData(comType, ErrorType.ErrorResponse1, errNo);
                // Attaches the first two ULONG words from the error analysis. sdat.Dat.ULONG is
                // non-null here only because ERR1 implies a filled sdat.
                err.errData1 = sdat.Dat.ULONG[0];
                err.errData2 = sdat.Dat.ULONG[1];
            }
            else if (resType == RES_TYPE.ERR2)
            {
                // error response2
                err = new ErrorData(comType, ErrorType.ErrorResponse2, errNo);
            }
            else
            {
                // fail to send
                err = new ErrorData(comType, ErrorType.Failure);
            }

            if (resType != RES_TYPE.CANCEL)
            {
                _log.Error(err.errType);
            }
            else
            {
                _log.Debug("Cancel");
            }
            return err;
        }

        /// <summary>
        /// Copy UInt32[] to UInt16[]
        /// </summary>
        private void CopyUintToUshort(UInt32[] src, int srcIdx, ref UInt16[] dst, int dstIdx, int srcLength)
        {
            // Each source word yields two entries, low half first: 0x12345678 becomes 0x5678, then
            // 0x1234. dst needs 2 × srcLength free entries from dstIdx, otherwise
            // IndexOutOfRangeException is thrown.
            int dstindex = dstIdx;
            for (int i = srcIdx; i < srcLength + srcIdx; i++)
            {
                dst[dstindex++] = (UInt16)(src[i] & 0xFFFF);
                dst[dstindex++] = (UInt16)(src[i] >> 16);
            }
        }
        /// <summary>
        /// Copy UInt32[] to UInt32[]
        /// </summary>
        private void CopyUintArray(UInt32[] src, int srcIdx, ref UInt32[] dst, int dstIdx, int length)
        {
            // Plain element copy. dst needs length free entries from dstIdx.
            int dstindex = dstIdx;
            for (int i = srcIdx; i < srcIdx + length; i++)
            {
                dst[dstindex++] = src[i];
            }

        }

        /// <summary>
        /// initialize 
        /// </summary>
        /// <returns> the result of the base initialization </returns>
        public override bool Initialize()
        {
            // Only delegates to the base class. Nothing here sets the buffer sizes or the
            // controller type.
            return base.Initialize();
        }

        #endregion

        /// <summary>
        /// Immutable snapshot of one task. GetTaskStatus creates one only for tasks with a nonzero
        /// program No.
        /// </summary>
        public class TaskStatus
        {
            public int PrgNo { get;private set; }
            public FENROREXProtocol.TaskStatusType Status { get; private set; }
            public int StepNo { get; private set; }
            public TaskStatus(int prgNo,FENROREXProtocol.TaskStatusType status,int stepNo)
            {
                PrgNo = prgNo;
                Status = status;
                StepNo = stepNo;
            }
        }

        /// <summary>
        /// The names at the end are aliases of the four values. For example, END, NONE and READY
        /// all equal Ready, so they cannot be told apart or share a switch, and ToString may return
        /// any of them. GetTaskStatusType only ever yields Run or Pause.
        /// </summary>
        public enum TaskStatusType
        {
            Ready,//タスクなし（待機中）
            Stop,//誤動作・未確認
            Run,//非停止
            Pause,//一時停止

            // 呼び出し側 (002/006/008/009) の呼び名
            STOP = Stop, END = Ready, NONE = Ready, READY = Ready, TaskStatusStopping = Ready, ContinuousCyclineStop = Ready,
            RUNNING = Run, Running = Run,
            PAUSE = Pause, PAUSED = Pause, WaitingDebugOperation = Pause, Start = Pause
        }

        public enum SystemErrType
        {
            MostHeavy = 0x00,
            Latest = 0x01
        }
        /// <summary>
        /// Returns a localized message for Failure and FatalError only. Every other type gives an
        /// empty string.
        /// </summary>
        public static string GetCommandTypeStr(ErrorType type)
        {
            string str = string.Empty;
            switch (type)
            {
                case ErrorType.Failure:
                    str = Common.Globalization.ResourceService.GetString("CommErrCommErr");
                    break;
                case ErrorType.FatalError:
                    str = Common.Globalization.ResourceService.GetString("CommErrFatal");
                    break;
                default:break;
            }
            return str;
        }

        #region Inquire Buffer Size
        /// <summary>
        /// inquire size of buffer for send/receive
        /// </summary>
        /// <param name="sizSendable"> (OUT) the size of buffer for send </param>
        /// <param name="sizReceivable"> (OUT) the size of buffer for receive </param>
        /// <returns> NORMAL=true, ERROR=false </returns>
        public bool GetSCIFBufSize(out UInt32 sizSendable, out UInt32 sizReceivable, out ErrorData errData)
        {
            _log.Debug("inquire SCIF buffer size...");
            int ret = RET_FATAL;
            bool retVal = false;
            sizSendable = 0;
            sizReceivable = 0;
            errData = null;
            const CommandType cmdType = CommandType.InqBufSizScif;

            StringBuilder bufSend = new StringBuilder(BUF_SEND_SIZE);

            try
            {
                // Passes a fixed sendable size of 416, not SendableByteSize.
                ret = InqBufSizScif_IFReg(bufSend, TYPE_CTL, TERM_ID, 416);
            }
            catch (Exception err)
            {
                _log.Error(err.Message);
                errData = new ErrorData(cmdType, ErrorType.Failure);
                return retVal;
            }
            if (ret == RET_OK)
            {
                UInt16 errNo;
                SDatAnalysisIFReg sdat = new SDatAnalysisIFReg();

                // analyze the result : response -> sdat
                RES_TYPE resType = AnalyzeFENROREXProtocol("0", bufSend, GetPriority(cmdType), ref sdat, out errNo);
                if (resType == RES_TYPE.OK)
                {
                    // The sizes are returned only through the out parameters. SendableByteSize and
                    // ReceivableByteSize are not updated here.
                    sizSendable = sdat.Dat.ULONG[0];
                    sizReceivable = sdat.Dat.ULONG[1];
                    retVal = true;
                }
                else
                {
                    // get error data
                    errData = SetErrorData(resType, cmdType, sdat, errNo);
                }
            }
            else
            {
               _log.Error("InqBufSizScif_IFReg error");
                errData = new ErrorData(cmdType, ErrorType.Failure);
            }
            return retVal;
        }
        #endregion

        #region Port
        /// <summary>
        /// specify the port No. and quantity to inquire port data
        /// </summary>
        /// <param name="reqPort"> the top port No. to inquire </param>
        /// <param name="reqQnt"> the quantity of port to inquire </param>
        /// <param name="rcvPort"> the top port to which the received port No. set</param>
        /// <param name="rcvQnt"> the quantity of received port </param>
        /// <param name="rcvData"> the span of time of received port </param>
        /// <returns> NORMAL=true, ERROR=false </returns>
        public bool GetPortData(Int16 reqPort, Int16 reqQnt, out int rcvPort, out int rcvQnt, out UInt16[] rcvData, out ErrorData errData)
        {
            _log.DebugFormat("inquire port data... reqPort={0} reqQnt={1}",reqPort,reqQnt);
            int ret = RET_FATAL;
            bool retVal = false;
            rcvPort = 0;
            rcvQnt = 0;
            errData = null;
            int idx = 0;
            bool isTopPort = true;
            // Room for the reply in 16-bit words, e.g. reqQnt 32 → 32/16 + 3 = 5 entries, of which
            // a 32-port reply fills 2. If the replies carry more ports than this, rcvData
            // overflows and the outer catch reports Failure.
            int rcvDataLength = reqQnt / 16 + 3;
            rcvData = new UInt16[rcvDataLength];
            const CommandType cmdType = CommandType.InqPort;

            StringBuilder bufSend = new StringBuilder(BUF_SEND_SIZE);

            IntPtr lpDst = IntPtr.Zero;

            try
            {
                // Holds the next port No. for the paged inquiry, starting from reqPort. The DLL
                // reads and updates it between calls.
                lpDst = Marshal.AllocCoTaskMem(Marshal.SizeOf(typeof(Int16)));
                Marshal.WriteInt16(lpDst, reqPort);

                UInt16 errNo;
                SDatAnalysisIFReg sdat;
                RES_TYPE resType;
                // Repeats while the DLL returns RET_CONTINUE. Each round sends one request and
                // appends its ports to rcvData.
                do
                {
                    try
                    {
                        ret = InqPort_IFReg(bufSend, lpDst, TYPE_CTL, ReceivableByteSize, SendableByteSize, TERM_ID, reqPort, reqQnt);
                    }
                    catch (Exception err)
                    {
                        _log.Error(err.Message);
                        errData = new ErrorData(cmdType, ErrorType.Failure);
                        return retVal;
                    }
                    // RET_CONTINUE still carries a page to send. Any other DLL result aborts with
                    // Failure, even after earlier pages succeeded.
                    if (ret == RET_OK || ret == RET_CONTINUE)
                    {
                        // result : sdat <- response ( buffSend)  
                        sdat = new SDatAnalysisIFReg();
                        resType = AnalyzeFENROREXProtocol("0", bufSend, GetPriority(cmdType), ref sdat, out errNo);
                        if (resType == RES_TYPE.OK)
                        {
                            // Reply layout: ULONG[0] is the top port No., ULONG[1] the port count,
                            // and the port bits start at ULONG[2].
                            int rcvTopPort = (int)sdat.Dat.ULONG[0];
                            int recvPortQnt = (int)sdat.Dat.ULONG[1];

                            // Words used by the bits, 32 ports per word, rounded up. For example,
                            // 40 ports → 2 words → 4 entries in rcvData.
                            int len = recvPortQnt / 32 + (recvPortQnt % 32 == 0 ? 0 : 1);
                            CopyUintToUshort(sdat.Dat.ULONG, 2, ref rcvData, idx, len);
                            idx += len * 2;

                            rcvQnt = rcvQnt + recvPortQnt;
                            // Only the first page's top port is reported. Later pages add only to
                            // rcvQnt.
                            if (isTopPort == true)
                            {
                                rcvPort = rcvTopPort;
                                isTopPort = false;
                            }
                        }
                        else
                        {
                            // A non-OK reply on any page makes the method return false, though
                            // rcvQnt and rcvData keep what earlier pages added.
                            break;
                        }
                    }
                    else
                    {
                        _log.Error("InqPort_IFReg error");
                        errData = new ErrorData(cmdType, ErrorType.Failure);
                        return retVal;
                    }
                } while (ret != RET_OK);

                // Every path that reaches here has assigned resType, sdat and errNo, because each
                // round either sets them or returns.
                if (resType == RES_TYPE.OK)
                {
                    retVal = true;
                }
                else
                {
                    // get error Data
                    errData = SetErrorData(resType, cmdType, sdat, errNo);
                }
            }
            catch (Exception err)
            {
               _log.Error(err.Message);
                errData = new ErrorData(cmdType, ErrorType.Failure);
                return retVal;
            }
            finally
            {
                if (lpDst != IntPtr.Zero)
                {
                    Marshal.FreeCoTaskMem(lpDst);
                }
            }
            if (retVal)
            {
                if (rcvData != null)
                {
                    StringBuilder sb = new StringBuilder();
                    foreach (var item in rcvData)
                    {
                        sb.Append(string.Format("{0:X2} ", item));
                    }
                    _log.Debug(string.Format("receive port data... rcvPort={0} rcvQnt={1} rcvData={2}",rcvPort,rcvQnt,sb.ToString()));
                }
            }
            return retVal;
        }

        /// <summary>
        /// read the data of dataSize (16 or 32) ports from portNumber (014 IoOutputSetting monitor)
        /// </summary>
        /// <returns> NORMAL=0, ERROR=RET_NG </returns>
        public int GetMonitorData(int portNumber, int dataSize, ref uint monitorData)
        {
            // On failure, monitorData is left unchanged and the error details are dropped.
            if (!GetPortData((Int16)portNumber, (Int16)dataSize, out int rcvPort, out int rcvQnt, out UInt16[] rcvData, out ErrorData errData))
            {
                return RET_NG;
            }
            // Above 16 ports, the second word is the high half: rcvData {0x00FF, 0x0001} →
            // 0x000100FF.
            monitorData = (dataSize > 16) ? (uint)(rcvData[0] | (rcvData[1] << 16)) : rcvData[0];
            return RET_OK;
        }

        /// <summary>
        /// Single-request command, like the others without paging. It encodes into bufSend, then
        /// sends and classifies the reply. A DLL exception or a non-OK encode result gives a
        /// Failure ErrorData, and a bad reply goes through SetErrorData.
        /// </summary>
        public bool SetPortChangeConditiion(Int16 reqPort, Int16 reqQnt, UInt32 ptn, out ErrorData errData)
        {
            _log.DebugFormat("set port change condition... reqPort={0} reqQnt={1} ptn={2}", reqPort, reqQnt, ptn);
            int ret = RET_FATAL;
            bool retVal = false;
            errData = null;
            const CommandType cmdType = CommandType.SetCndSetPort;

            StringBuilder bufSend = new StringBuilder(BUF_SEND_SIZE);

            try
            {
                ret = SetCndSetPort_IFReg(bufSend, TYPE_CTL, TERM_ID, SendableByteSize, reqPort, reqQnt, ptn);
            }
            catch (Exception err)
            {
                _log.Error(err.Message);
                errData = new ErrorData(cmdType, ErrorType.Failure);
                return retVal;
            }

            if (ret == RET_OK)
            {
                UInt16 errNo=0;
                SDatAnalysisIFReg sdat = new SDatAnalysisIFReg();

                // analyze the result : response -> retVal
                RES_TYPE resType = AnalyzeFENROREXProtocol("0", bufSend, GetPriority(cmdType), ref sdat, out errNo);
                if (resType == RES_TYPE.OK)
                {
                    retVal = true;
                }
                else
                {
                    // get error retVal
                    errData = SetErrorData(resType, cmdType, sdat, errNo);
                }
            }
            else
            {
               _log.Error("SetCndSetPort_IFReg error");
                errData = new ErrorData(cmdType, ErrorType.Failure);
            }
            return retVal;
        }
        /// <summary>
        /// A separate request from SetPortChangeConditiion. Each call sends exactly one command.
        /// </summary>
        public bool CommandPortChange(out ErrorData errData)
        {
            _log.Debug("command port change...");
            int ret = RET_FATAL;
            bool retVal = false;
            errData = null;
            const CommandType cmdType = CommandType.CmndSetPort;

            StringBuilder bufSend = new StringBuilder(BUF_SEND_SIZE);

            try
            {
                ret = CmndSetPort_IFReg(bufSend, TYPE_CTL, TERM_ID, SendableByteSize);
            }
            catch (Exception err)
            {
                _log.Error(err.Message);
                errData = new ErrorData(cmdType, ErrorType.Failure);
                return retVal;
            }
            if (ret == RET_OK)
            {
                ushort errNo = 0;
                SDatAnalysisIFReg sdat = new SDatAnalysisIFReg();

                // analyze the result : response -> retVal
                RES_TYPE resType = AnalyzeFENROREXProtocol("0", bufSend, GetPriority(cmdType), ref sdat, out errNo);
                if (resType == RES_TYPE.OK)
                {
                    retVal = true;
                }
                else
                {
                    // get error retVal
                    errData = SetErrorData(resType, cmdType, sdat, errNo);
                }
            }
            else
            {
               _log.Error("CmndSetPort_IFReg error");
                errData = new ErrorData(cmdType, ErrorType.Failure);
            }
            return retVal;
        }

        /// <summary>
        /// A state above 0 turns the port on, per the DLL contract.
        /// </summary>
        public bool SetPortOne(Int16 noPort, int state, out ErrorData errData)
        {
            _log.DebugFormat("set the specified port on/off... noPort={0} state={1}", noPort, state);
            int ret = RET_FATAL;
            bool retVal = false;
            errData = null;
            const CommandType cmdType = CommandType.SetPortOne;

            StringBuilder bufSend = new StringBuilder(BUF_SEND_SIZE);

            try
            {
                ret = SetPortOne_IFReg(bufSend, TYPE_CTL, TERM_ID, SendableByteSize, noPort, state);
            }
            catch (Exception err)
            {
                _log.Error(err.Message);
                errData = new ErrorData(cmdType, ErrorType.Failure);
                return retVal;
            }
            if (ret == RET_OK)
            {
                ushort errNo = 0;
                SDatAnalysisIFReg sdat = new SDatAnalysisIFReg();

                // analyze the result : response -> retVal
                RES_TYPE resType = AnalyzeFENROREXProtocol("0", bufSend, GetPriority(cmdType), ref sdat, out errNo);
                if (resType == RES_TYPE.OK)
                {
                    retVal = true;
                }
                else
                {   
                    // get error retVal
                    errData = SetErrorData(resType, cmdType, sdat, errNo);
                }
            }
            else
            {
               _log.Error("SetPortOne_IFReg error");
                errData = new ErrorData(cmdType, ErrorType.Failure);
            }
            return retVal;
        }

        public bool GetInPortDebugFilter(Int16 reqPort, Int16 reqQnt, out int rcvPort, out int rcvQnt, out UInt32[] rcvData, out ErrorData errData)
        {
            _log.DebugFormat("inquire input port debug filter... reqPort={0} reqQnt={1}", reqPort, reqQnt);
            int ret = RET_FATAL;
            bool retVal = false;
            rcvPort = 0;
            rcvQnt = 0;
            errData = null;
            // Unlike GetPortData, each ULONG here carries 16 ports and is copied whole. For
            // example, reqQnt 40 → 40/16 + 2 = 4 entries, of which a single 40-port reply uses 3.
            rcvData = new UInt32[reqQnt / 16 + 2];
            int idx = 0;
            bool isTopPort = true;
            const CommandType cmdType = CommandType.InqDbgFltrInPort;

            StringBuilder bufSend = new StringBuilder(BUF_SEND_SIZE);

            IntPtr lpDst = IntPtr.Zero;

            try
            {
                lpDst = Marshal.AllocCoTaskMem(Marshal.SizeOf(typeof(Int16)));
                Marshal.WriteInt16(lpDst, reqPort);

                UInt16 errNo;
                SDatAnalysisIFReg sdat;
                RES_TYPE resType;
                do
                {
                    try
                    {
                        ret = InqDbgFltrInPort_IFReg(bufSend, lpDst, TYPE_CTL, ReceivableByteSize, SendableByteSize, TERM_ID, reqPort, reqQnt);
                    }
                    catch (Exception err)
                    {
                        _log.Error(err.Message);
                        errData = new ErrorData(cmdType, ErrorType.Failure);
                        return retVal;
                    }
                    if (ret == RET_OK || ret == RET_CONTINUE)
                    {
                        // result : sdat <- response ( buffSend)  
                        sdat = new SDatAnalysisIFReg();
                        resType = AnalyzeFENROREXProtocol("0", bufSend, GetPriority(cmdType), ref sdat, out errNo);
                        if (resType == RES_TYPE.OK)
                        {
                            int rcvTopPort = (int)sdat.Dat.ULONG[0];
                            int recvPortQnt = (int)sdat.Dat.ULONG[1];

                            // 16 ports per word, rounded up.
                            int len = recvPortQnt / 16 + (recvPortQnt % 16 == 0 ? 0 : 1);
                            CopyUintArray(sdat.Dat.ULONG, 2, ref rcvData, idx, len);
                            idx += len;

                            rcvQnt = rcvQnt + recvPortQnt;
                            if (isTopPort == true)
                            {
                                rcvPort = rcvTopPort;
                                isTopPort = false;
                            }
                        }
                        else
                        {
                            break;
                        }
                    }
                    else
                    {
                        _log.Error("InqDbgFltrInPort_IFReg error");
                        errData = new ErrorData(cmdType, ErrorType.Failure);
                        return retVal;
                    }
                } while (ret != RET_OK);

                if (resType == RES_TYPE.OK)
                {
                    retVal = true;
                }
                else
                {
                    // get error Data
                    errData = SetErrorData(resType, cmdType, sdat, errNo);
                }
            }
            catch (Exception err)
            {
               _log.Error(err.Message);
                errData = new ErrorData(cmdType, ErrorType.Failure);
                return retVal;
            }
            finally
            {
                if (lpDst != IntPtr.Zero)
                {
                    Marshal.FreeCoTaskMem(lpDst);
                }
            }
            if (retVal)
            {
                if (rcvData != null)
                {
                    StringBuilder sb = new StringBuilder();
                    foreach (var item in rcvData)
                    {
                        // Only the low 16 bits of each word are logged.
                        UInt16 temp = (UInt16)item;
                        sb.Append(string.Format("{0:X4} ", temp));
                    }
                    _log.Debug(string.Format("receive input port debug filter... rcvPort={0} rcvQnt={1} rcvData={2}", rcvPort, rcvQnt, sb.ToString()));
                }
            }
            return retVal;
        }

        public bool SetPortDebugFilterChangeConditiion(Int16 reqPort, Int16 reqQnt, UInt32[] ptn, out ErrorData errData)
        {
            // ptn must be non-null and non-empty, because ptn[0] is read for the log before any
            // call.
            _log.DebugFormat("set port debug filter change condition... reqPort={0} reqQnt={1} ptn={2}", reqPort, reqQnt, ptn[0]);
            int ret = RET_FATAL;
            bool retVal = false;
            errData = null;
            const CommandType cmdType = CommandType.SetCndSetDbgFltrPort;

            StringBuilder bufSend = new StringBuilder(BUF_SEND_SIZE);

            try
            {
                ret = SetCndSetDbgFltrPort_IFReg(bufSend, TYPE_CTL, TERM_ID, SendableByteSize, reqPort, reqQnt, ptn);
            }
            catch (Exception err)
            {
                _log.Error(err.Message);
                errData = new ErrorData(cmdType, ErrorType.Failure);
                return retVal;
            }

            if (ret == RET_OK)
            {
                UInt16 errNo;
                SDatAnalysisIFReg sdat = new SDatAnalysisIFReg();

                // analyze the result : response -> retVal
                RES_TYPE resType = AnalyzeFENROREXProtocol("0", bufSend, GetPriority(cmdType),  ref sdat, out errNo);
                if (resType == RES_TYPE.OK)
                {
                    retVal = true;
                }
                else
                {
                    // get error retVal
                    errData = SetErrorData(resType, cmdType, sdat, errNo);
                }
            }
            else
            {
               _log.Error("SetCndSetDbgFltrPort_IFReg error");
                errData = new ErrorData(cmdType,ErrorType.Failure);
            }
            return retVal;
        }
        public bool CommandPortDebugFilterChange(out ErrorData errData)
        {
            _log.Debug("command port debug filter change...");
            int ret = RET_FATAL;
            bool retVal = false;
            errData = null;
            const CommandType cmdType = CommandType.CmndSetDbgFltrPort;

            StringBuilder bufSend = new StringBuilder(BUF_SEND_SIZE);

            try
            {
                ret = CmndSetDbgFltrPort_IFReg(bufSend, TYPE_CTL, TERM_ID, SendableByteSize);
            }
            catch (Exception err)
            {
                _log.Error(err.Message);
                errData = new ErrorData(cmdType, ErrorType.Failure);
                return retVal;
            }
            if (ret == RET_OK)
            {
                UInt16 errNo=0;
                SDatAnalysisIFReg sdat = new SDatAnalysisIFReg();

                // analyze the result : response -> retVal
                RES_TYPE resType = AnalyzeFENROREXProtocol("0", bufSend , GetPriority(cmdType), ref sdat, out errNo);
                if (resType == RES_TYPE.OK)
                {
                    retVal = true;
                }
                else
                {   
                    // get error retVal
                    errData = SetErrorData(resType, cmdType, sdat, errNo);
                }
            }
            else
            {
               _log.Error("CmndSetDbgFltrPort_IFReg error");
                errData = new ErrorData(cmdType, ErrorType.Failure);
            }
            return retVal;
        }

        public bool SetPortDebugFilterOne(Int16 noPort, int state, out ErrorData errData)
        {
            _log.DebugFormat("set the specified port debug filter... noPort={0} state={1}", noPort, state);
            int ret = RET_FATAL;
            bool retVal = false;
            errData = null;
            const CommandType cmdType = CommandType.SetDbgFltrPortOne;

            StringBuilder bufSend = new StringBuilder(BUF_SEND_SIZE);

            try
            {
                ret = SetDbgFltrPortOne_IFReg(bufSend, TYPE_CTL, TERM_ID, SendableByteSize, noPort, state);
            }
            catch (Exception err)
            {
                _log.Error(err.Message);
                errData = new ErrorData(cmdType, ErrorType.Failure);
                return retVal;
            }
            if (ret == RET_OK)
            {
                UInt16 errNo = 0;
                SDatAnalysisIFReg sdat = new SDatAnalysisIFReg();

                // analyze the result : response -> retVal
                RES_TYPE resType = AnalyzeFENROREXProtocol("0", bufSend, GetPriority(cmdType), ref sdat, out errNo);
                if (resType == RES_TYPE.OK)
                {
                    retVal = true;
                }
                else
                {   
                    // get error retVal
                    errData = SetErrorData(resType, cmdType, sdat, errNo);
                }
            }
            else
            {
               _log.Error("SetDbgFltrPortOne_IFReg error");
                errData = new ErrorData(cmdType, ErrorType.Failure);
            }
            return retVal;
        }

        public bool SetPortDebugFilterAll(byte state, out ErrorData errData)
        {
            _log.DebugFormat("set all port debug filter... state={0}", state);

            const byte TYP_FLTR_EN = 1;
            const byte TYP_FLTR_EN_I = 2;

            bool retVal = false;
            // Sends filter type 1, then type 2. The second is skipped if the first fails, and
            // errData always comes from the last call made.
            if (SetPortDebugFilterAll(state, TYP_FLTR_EN, out errData))
            {
                if (SetPortDebugFilterAll(state, TYP_FLTR_EN_I, out errData))
                {
                    retVal = true;
                }
            }

            return retVal;
        }

        /// <summary>
        /// state is passed to the DLL as the input port type (1 on, 0 off), and type as the filter
        /// type.
        /// </summary>
        public bool SetPortDebugFilterAll(byte state, byte type, out ErrorData errData)
        {
            _log.Debug("set all port debug filter...");
            int ret = RET_FATAL;
            bool retVal = false;
            errData = null;
            const CommandType cmdType = CommandType.SetDbgFltrPortAll;

            StringBuilder bufSend = new StringBuilder(BUF_SEND_SIZE);

            try
            {
                // type of flieter (1:INPORT_DBG_FLTR_EN 2:INPORT_DBG_FLTR_EN_I)
                // type of input port (1:ON 0:OFF)
                ret = SetDbgFltrPortAll_IFReg(bufSend, TYPE_CTL, TERM_ID, SendableByteSize, type, state);
            }
            catch (Exception err)
            {
                _log.Error(err.Message);
                errData = new ErrorData(cmdType, ErrorType.Failure);
                return retVal;
            }
            if (ret == RET_OK)
            {
                UInt16 errNo;
                SDatAnalysisIFReg sdat = new SDatAnalysisIFReg();

                // analyze the result : response -> retVal
                RES_TYPE resType = AnalyzeFENROREXProtocol("0", bufSend, GetPriority(cmdType), ref sdat, out errNo);
                if (resType == RES_TYPE.OK)
                {
                    retVal = true;
                }
                else
                {
                    // get error retVal
                    errData = SetErrorData(resType, cmdType, sdat, errNo);
                }
            }
            else
            {
               _log.Error("SetDbgFltrPortAll_IFReg error");
                errData = new ErrorData(cmdType, ErrorType.Failure);
            }
            return retVal;
        }
        #endregion

        #region Flag
        /// <summary>
        /// inquire flag data
        /// </summary>
        /// <param name="prgNo"> (IN) program No. to inquire </param>
        /// <param name="reqFlg"> (IN) the flag of flag No. ( ) to inquire</param>
        /// <param name="reqQnt">the quantity of flags to inquire </param>
        /// <param name="rcvFlg"> (OUT) the flag of flag No. that follows next the received slfag data</param>
        /// <param name="rcvQnt"> (OUT) the quantity of received flag  </param>
        /// <param name="rcvData"> (OUT) the span of time of received flags </param>
        /// <returns> NORMAL=true, ERROR=false </returns>
        public bool GetFlagData(Int16 prgNo, UInt16 reqFlg, ushort reqQnt, out int rcvFlg, out int rcvQnt, out UInt16[] rcvData, out ErrorData errData)
        {
            _log.DebugFormat("inquire flag data... prgNo={0} reqFlg={1} reqQnt={2}",prgNo,reqFlg,reqQnt);
            int ret = RET_FATAL;
            bool retVal = false;
            rcvFlg = 0;
            rcvQnt = 0;
            errData = null;
            // reqQnt/16 + 3 entries, e.g. reqQnt 64 → 7, while a full 64-flag reply fills 4.
            int rcvDataLength = reqQnt / 16 + 3;
            rcvData = new UInt16[rcvDataLength];
            const CommandType cmdType = CommandType.InqFlg;

            StringBuilder bufSend = new StringBuilder(BUF_SEND_SIZE);

            try
            {
                // Flags are fetched in one request. Unlike the port and variable inquiries, there
                // is no continuation loop.
                ret = InqFlg_IFReg(bufSend, TYPE_CTL, TERM_ID, SendableByteSize, prgNo, reqFlg, reqQnt);
            }
            catch (Exception err)
            {
                _log.Error(err.Message);
                errData = new ErrorData(cmdType, ErrorType.Failure);
                return retVal;
            }
            if (ret == RET_OK)
            {
                UInt16 errNo;
                SDatAnalysisIFReg sdat = new SDatAnalysisIFReg();

                // analyze the result : response -> sdat
                RES_TYPE resType = AnalyzeFENROREXProtocol("0", bufSend, GetPriority(cmdType), ref sdat, out errNo);
                if (resType == RES_TYPE.OK)
                {
                    // Reply layout: ULONG[1] is the flag No., ULONG[2] the count, and the flag
                    // bits start at ULONG[3]; ULONG[0] is not read. A reply with more flags than
                    // rcvData holds throws out of this method, because this part is outside any
                    // try.
                    rcvFlg = (int)sdat.Dat.ULONG[1];
                    rcvQnt = (int)sdat.Dat.ULONG[2];
                    int len = rcvQnt / 32 + (rcvQnt % 32 == 0 ? 0 : 1);
                    CopyUintToUshort(sdat.Dat.ULONG, 3, ref rcvData, 0, len);
                    retVal = true;
                }
                else
                {
                    // get error Data
                    errData = SetErrorData(resType, cmdType, sdat, errNo);
                }
            }
            else
            {
                _log.Error("InqFlg_IFReg error");
                errData = new ErrorData(cmdType, ErrorType.Failure);
            }
            if(retVal)
            {
                if (rcvData != null)
                {
                    StringBuilder sb = new StringBuilder();
                    foreach (var item in rcvData)
                    {
                        sb.Append(string.Format("{0:X2} ", item));
                    }
                    _log.Debug(string.Format("receive flag data... rcvFlg={0} rcvQnt={1} rcvData={2}", rcvFlg, rcvQnt, sb.ToString()));
                }
            }
            return retVal;
        }

        public bool SetFlagChangeConditiion(Int16 prgNo, Int16 reqFlg, Int16 reqQnt, UInt32 ptn, out ErrorData errData)
        {
            _log.DebugFormat("set flag change condition... prgNo={0} reqFlg={1} reqQnt={2} ptn={3:X4}h",prgNo, reqFlg, reqQnt, ptn);
            int ret = RET_FATAL;
            bool retVal = false;
            errData = null;
            const CommandType cmdType = CommandType.SetCndSetFlg;

            StringBuilder bufSend = new StringBuilder(BUF_SEND_SIZE);

            try
            {
                ret = SetCndSetFlg_IFReg(bufSend, TYPE_CTL, TERM_ID, SendableByteSize, prgNo, reqFlg, reqQnt, ptn);
            }
            catch (Exception err)
            {
                _log.Error(err.Message);
                errData = new ErrorData(cmdType, ErrorType.Failure);
                return retVal;
            }
            if (ret == RET_OK)
            {
                UInt16 errNo = 0;
                SDatAnalysisIFReg sdat = new SDatAnalysisIFReg();

                // analyze the result : response -> retVal
                RES_TYPE resType = AnalyzeFENROREXProtocol("0", bufSend, GetPriority(cmdType), ref sdat, out errNo);
                if (resType == RES_TYPE.OK)
                {
                    retVal = true;
                }
                else
                {
                    // get error retVal
                    errData = SetErrorData(resType, cmdType, sdat, errNo);
                }
            }
            else
            {
                _log.Error("SetCndSetFlg_IFReg error");
                errData = new ErrorData(cmdType, ErrorType.Failure);
            }
            return retVal;
        }

        public bool CommandFlagChange(Int16 prgNo, out ErrorData errData)
        {
            _log.DebugFormat("command flag change... prgNo={0}",prgNo);
            int ret = RET_FATAL;
            bool retVal = false;
            errData = null;
            const CommandType cmdType = CommandType.CmndSetFlg;

            StringBuilder bufSend = new StringBuilder(BUF_SEND_SIZE);

            try
            {
                ret = CmndSetFlg_IFReg(bufSend, TYPE_CTL, TERM_ID, SendableByteSize, prgNo);
            }
            catch (Exception err)
            {
                _log.Error(err.Message);
                errData = new ErrorData(cmdType, ErrorType.Failure);
                return retVal;
            }
            if (ret == RET_OK)
            {
                UInt16 errNo = 0;
                SDatAnalysisIFReg sdat = new SDatAnalysisIFReg();

                // analyze the result : response -> retVal
                RES_TYPE resType = AnalyzeFENROREXProtocol("0", bufSend, GetPriority(cmdType), ref sdat, out errNo);
                if (resType == RES_TYPE.OK)
                {
                    retVal = true;
                }
                else
                {   
                    // get error retVal
                    errData = SetErrorData(resType, cmdType, sdat, errNo);
                }
            }
            else
            {
                _log.Error("CmndSetFlg_IFReg error");
                errData = new ErrorData(cmdType, ErrorType.Failure);
            }
            return retVal;
        }

        public bool SetFlagOne(Int16 prgNo, Int16 noFlg, int state, out ErrorData errData)
        {
            _log.DebugFormat("set the specified flag on/off... prgNo={0} noFlg={1} state={2}", prgNo, noFlg, state);
            int ret = RET_FATAL;
            bool retVal = false;
            errData = null;
            const CommandType cmdType = CommandType.SetFlgOne;

            StringBuilder bufSend = new StringBuilder(BUF_SEND_SIZE);

            try
            {
                ret = SetFlgOne_IFReg(bufSend, TYPE_CTL, TERM_ID, SendableByteSize, prgNo, noFlg, state);
            }
            catch (Exception err)
            {
                _log.Error(err.Message);
                errData = new ErrorData(cmdType, ErrorType.Failure);
                return retVal;
            }
            if (ret == RET_OK)
            {
                UInt16 errNo = 0;
                SDatAnalysisIFReg sdat = new SDatAnalysisIFReg();

                // analyze the result : response -> retVal
                RES_TYPE resType = AnalyzeFENROREXProtocol("0", bufSend, GetPriority(cmdType), ref sdat, out errNo);
                if (resType == RES_TYPE.OK)
                {
                    retVal = true;
                }
                else
                {   
                    // get error retVal
                    errData = SetErrorData(resType, cmdType, sdat, errNo);
                }
            }
            else
            {
                _log.Error("SetFlgOne_IFReg error");
                errData = new ErrorData(cmdType, ErrorType.Failure);
            }
            return retVal;
        }
        #endregion

        #region Variable
        // inquire int var data
        /// <summary>
        /// inquire integer variable data
        /// </summary>
        /// <param name="reqVar"> (IN) the ID of integer variable to inquire </param>
        /// <param name="reqQnt"> (IN) the quantity of variable to inquire</param>
        /// <param name="rcvVar"> (OUT) the ID of variable that follows next the received varible data</param>
        /// <param name="rcvQnt"> (OUT) the quantity of received variable </param>
        /// <param name="rcvData"> (OUT) the span of time of received variable data </param>
        /// <returns> NORMAL=true, ERROR=false </returns>
        public bool GetIntVarData(Int16 prgNo, Int16 reqVar, Int16 reqQnt, out int rcvVar, out int rcvQnt, out UInt32[] rcvData, out ErrorData errData)
        {
            _log.DebugFormat("inquire integer variable data... prgNo={0} reqVar={1} reqQnt={2}" ,prgNo,reqVar,reqQnt);
            int ret = RET_FATAL;
            bool retVal = false;
            rcvVar = 0;
            rcvQnt = 0;
            // One ULONG per integer variable, so rcvData holds exactly reqQnt entries. A reply
            // with more throws inside the try and ends as Failure.
            rcvData = new UInt32[reqQnt];
            errData = null;
            int ridx = 0;
            bool isTopVar = true;
            const CommandType cmdType = CommandType.InqVarItg;

            StringBuilder bufSend = new StringBuilder(BUF_SEND_SIZE);

            IntPtr lpDst = IntPtr.Zero;
            try
            {
                // Holds the next variable No. across pages. It is written as 32 bits although the
                // number is Int16.
                lpDst = Marshal.AllocCoTaskMem(Marshal.SizeOf(typeof(int)));
                Marshal.WriteInt32(lpDst, reqVar);

                UInt16 errNo;
                SDatAnalysisIFReg sdat;


                RES_TYPE resType;
                do
                {
                    try
                    {
                        ret = InqVarItg_IFReg(bufSend, lpDst, TYPE_CTL, ReceivableByteSize, SendableByteSize, TERM_ID, prgNo, reqVar, reqQnt);
                    }
                    catch (Exception err)
                    {
                        _log.Error(err.Message);
                        errData = new ErrorData(cmdType, ErrorType.Failure);
                        return retVal;
                    }
                    if (ret == RET_OK || ret == RET_CONTINUE)
                    {
                        // result : sdat <- response ( buffSend)  
                        sdat = new SDatAnalysisIFReg();
                        resType = AnalyzeFENROREXProtocol("0", bufSend, GetPriority(cmdType), ref sdat, out errNo);
                        if (resType == RES_TYPE.OK)
                        {
                            // Reply layout: ULONG[1] is the top variable No., ULONG[2] the count,
                            // and the values start at ULONG[3].
                            int rcvTopVar = (int)sdat.Dat.ULONG[1];
                            int recvVarQnt = (int)sdat.Dat.ULONG[2];

                            CopyUintArray(sdat.Dat.ULONG, 3, ref rcvData, ridx, recvVarQnt);
                            ridx += recvVarQnt;

                            rcvQnt = rcvQnt + recvVarQnt;

                            if (isTopVar == true)
                            {
                                rcvVar = rcvTopVar;
                                isTopVar = false;
                            }
                        }
                        else
                        {
                            break;
                        }
                    }
                    else
                    {
                        _log.Error("InqVarItg_IFReg error");
                        errData = new ErrorData(cmdType, ErrorType.Failure);
                        return retVal;
                    }
                } while (ret != RET_OK);

                if (resType == RES_TYPE.OK)
                {
                    retVal = true;
                }
                else
                {
                    // get error Data
                    errData = SetErrorData(resType, cmdType, sdat, errNo);
                }
            }
            catch (Exception err)
            {
                _log.Error(err.Message);
                errData = new ErrorData(cmdType, ErrorType.Failure);
                return retVal;
            }
            finally
            {
                if (lpDst != IntPtr.Zero)
                {
                    Marshal.FreeCoTaskMem(lpDst);
                }
            }

            if (retVal == true)
            {
                if (rcvData != null)
                {
                    StringBuilder sb = new StringBuilder();
                    foreach (var item in rcvData)
                    {
                        sb.Append(string.Format("{0:X8}h ", item));
                    }
                    _log.Debug(string.Format("receive integer variable data... rcvVar={0} rcvQnt={1} rcvData={2}", rcvVar, rcvQnt, sb.ToString()));
                }
            }
            return retVal;
        }

        // inquire real var data
        /// <summary>
        /// inquire real variable data
        /// </summary>
        /// <param name="reqVar"> (IN) the Id of real variable to inquire </param>
        /// <param name="reqQnt"> (IN) the quantity of variable to inquire</param>
        /// <param name="rcvVar"> (OUT) the ID of variable that follows next the received varible data</param>
        /// <param name="rcvQnt"> (OUT) the quantity of received variable </param>
        /// <param name="rcvData"> (OUT) the span of time of received variable data </param>
        /// <returns> NORMAL=true, ERROR=false </returns>
        public bool GetRealVarData(short prgNo, Int16 reqVar, Int16 reqQnt, out int rcvVar, out int rcvQnt, out UInt32[] rcvData, out ErrorData errData)
        {
            _log.DebugFormat("inquire real variable data... prgNo={0} reqVar={1} reqQnt={2}",prgNo, reqVar, reqQnt);
            int ret = RET_FATAL;
            bool retVal = false;
            rcvVar = 0;
            rcvQnt = 0;
            // Two ULONGs per real variable, so e.g. reqQnt 3 → 6 entries.
            rcvData = new UInt32[reqQnt*2];
            errData = null;
            int ridx = 0;
            bool isTopVar = true;
            const CommandType cmdType = CommandType.InqVarReal;

            StringBuilder bufSend = new StringBuilder(BUF_SEND_SIZE);

            IntPtr lpDst = IntPtr.Zero;
            try
            {
                lpDst = Marshal.AllocCoTaskMem(Marshal.SizeOf(typeof(int)));
                Marshal.WriteInt32(lpDst,reqVar);

                UInt16 errNo;
                SDatAnalysisIFReg sdat;

                RES_TYPE resType;
                do
                {
                    try
                    {
                        ret = InqVarReal_IFReg(bufSend, lpDst, TYPE_CTL, ReceivableByteSize, SendableByteSize, TERM_ID, prgNo, reqVar, reqQnt);
                    }
                    catch (Exception err)
                    {
                        _log.Error(err.Message);
                        errData = new ErrorData(cmdType, ErrorType.Failure);
                        return retVal;
                    }
                    if (ret == RET_OK || ret == RET_CONTINUE)
                    {
                        // result : sdat <- response ( buffSend)  
                        sdat = new SDatAnalysisIFReg();
                        resType = AnalyzeFENROREXProtocol("0", bufSend, GetPriority(cmdType), ref sdat, out errNo);
                        if (resType == RES_TYPE.OK)
                        {
                            int rcvTopVar = (int)sdat.Dat.ULONG[1];
                            int recvVarQnt = (int)sdat.Dat.ULONG[2];

                            // The count is doubled for the word copy and the index, but rcvQnt
                            // still counts variables.
                            CopyUintArray(sdat.Dat.ULONG, 3, ref rcvData, ridx, recvVarQnt * 2);
                            ridx += recvVarQnt * 2;

                            rcvQnt = rcvQnt + recvVarQnt;

                            if (isTopVar == true)
                            {
                                rcvVar = rcvTopVar;
                                isTopVar = false;
                            }
                        }
                        else
                        {
                            break;
                        }
                    }
                    else
                    {
                        _log.Error("InqVarReal_IFReg error");
                        errData = new ErrorData(cmdType, ErrorType.Failure);
                        return retVal;
                    }
                } while (ret != RET_OK);


                if (resType == RES_TYPE.OK)
                {
                    retVal = true;
                }
                else
                {
                    // get error Data
                    errData = SetErrorData(resType, cmdType, sdat, errNo);
                }
            }
             catch (Exception err)
            {
                _log.Error(err.Message);
                errData = new ErrorData(cmdType, ErrorType.Failure);
                return retVal;
            }
             finally
             { 
                 if (lpDst != IntPtr.Zero)
                 {
                     Marshal.FreeCoTaskMem(lpDst);
                 }
             }
            if (retVal == true)
            {
                if (rcvData != null)
                {
                    StringBuilder sb = new StringBuilder();
                    foreach (var item in rcvData)
                    {
                        sb.Append(string.Format("{0:X8}h ", item));
                    }
                    _log.Debug(string.Format("receive real variable data... rcvVar={0} rcvQnt={1} rcvData={2}", rcvVar, rcvQnt, sb.ToString()));
                }
            }
            return retVal;
        }

        public bool SetIntVarData(short prgNo, Int16 reqVar, int varData, out ErrorData errData)
        {
            _log.DebugFormat("set integer variable data... prgNo={0} reqVar={1} varData={2}", prgNo, reqVar, varData);
            int ret = RET_FATAL;
            bool retVal = false;
            errData = null;
            const CommandType cmdType = CommandType.SetVarItg;

            StringBuilder bufSend = new StringBuilder(BUF_SEND_SIZE);

            IntPtr pNoVarNextTop = IntPtr.Zero;
            try
            {
                pNoVarNextTop = Marshal.AllocCoTaskMem(Marshal.SizeOf(typeof(int)));
                // The variable No. pointer starts at reqVar. Exactly one value is sent (quantity
                // 1).
                Marshal.WriteInt32(pNoVarNextTop, reqVar);

                // variable data will be written to pSrc
                IntPtr pSrc = IntPtr.Zero;
                try
                {
                    pSrc = Marshal.AllocCoTaskMem(Marshal.SizeOf(typeof(int)));
                    
                    Marshal.WriteInt32(pSrc, varData);

                    ret = SetVarItg_IFReg(bufSend, pNoVarNextTop, TYPE_CTL, TERM_ID, SendableByteSize, prgNo, reqVar, 1, pSrc);
                }
                catch (Exception err)
                {
                    _log.Error(err.Message);
                    errData = new ErrorData(cmdType,ErrorType.Failure);
                    // Returning here still runs the outer finally, which frees pNoVarNextTop.
                    return retVal;
                }
                finally
                {
                    // pSrc is freed right after encoding. The send that follows uses only bufSend.
                    if (pSrc != IntPtr.Zero)
                    {
                        Marshal.FreeCoTaskMem(pSrc);
                    }
                }

                if (ret == RET_OK)
                {
                    UInt16 errNo;
                    SDatAnalysisIFReg sdat = new SDatAnalysisIFReg();

                    // analyze the result : response -> retVal
                    RES_TYPE resType = AnalyzeFENROREXProtocol("0", bufSend, GetPriority(cmdType), ref sdat, out errNo);
                    if (resType == RES_TYPE.OK)
                    {
                        retVal = true;
                    }
                    else
                    {
                        // get error retVal
                        errData = SetErrorData(resType, cmdType, sdat, errNo);
                    }
                }
                else
                {
                    _log.Error("SetVarItg_IFReg error");
                    errData = new ErrorData(cmdType, ErrorType.Failure);
                }
            }
            catch (Exception err)
            {
                _log.Error(err.Message);
                errData = new ErrorData(cmdType, ErrorType.Failure);
            }
            finally
            {
                if (pNoVarNextTop != IntPtr.Zero)
                {
                    Marshal.FreeCoTaskMem(pNoVarNextTop);
                }
            }
            return retVal;
        }

        public bool SetRealVarData(short prgNo, Int16 reqVar, double varData, out ErrorData errData)
        {
            _log.DebugFormat("set real variable data... prgNo={0} reqVar={1} varData={2}", prgNo , reqVar, varData);
            int ret = RET_FATAL;
            bool retVal = false;
            errData = null;
            const CommandType cmdType = CommandType.SetVarReal;

            StringBuilder bufSend = new StringBuilder(BUF_SEND_SIZE);

            IntPtr pNoVarNextTop = IntPtr.Zero;
            try
            {
                pNoVarNextTop = Marshal.AllocCoTaskMem(Marshal.SizeOf(typeof(int)));
                Marshal.WriteInt32(pNoVarNextTop, reqVar);

                // variable data will be written to pSrc
                IntPtr pSrc = IntPtr.Zero;
                try
                {
                    pSrc = Marshal.AllocCoTaskMem(Marshal.SizeOf(typeof(double)));
                    
                    // The double's bit pattern is written as 8 bytes, matching the SizeOf(double)
                    // allocation.
                    Marshal.WriteInt64(pSrc, BitConverter.DoubleToInt64Bits(varData));

                    ret = SetVarReal_IFReg(bufSend, pNoVarNextTop, TYPE_CTL, TERM_ID, SendableByteSize, prgNo, reqVar, 1, pSrc);
                }
                catch (Exception err)
                {
                    _log.Error(err.Message);
                    errData = new ErrorData(cmdType, ErrorType.Failure);
                    return retVal;
                }
                finally
                {
                    if (pSrc != IntPtr.Zero)
                    {
                        Marshal.FreeCoTaskMem(pSrc);
                    }
                }
                if (ret == RET_OK)
                {
                    UInt16 errNo;
                    SDatAnalysisIFReg sdat = new SDatAnalysisIFReg();

                    // analyze the result : response -> retVal
                    RES_TYPE resType = AnalyzeFENROREXProtocol("0", bufSend, GetPriority(cmdType), ref sdat, out errNo);
                    if (resType == RES_TYPE.OK)
                    {
                        retVal = true;
                    }
                    else
                    {
                        // get error retVal
                        errData = SetErrorData(resType, cmdType, sdat, errNo);
                    }
                }
                else
                {
                    _log.Error("SetVarReal_IFReg error");
                    errData = new ErrorData(cmdType, ErrorType.Failure);
                }
            }
            catch (Exception err)
            {
                _log.Error(err.Message);
                errData = new ErrorData(cmdType, ErrorType.Failure);
            }
            finally
            {
                if (pNoVarNextTop != IntPtr.Zero)
                {
                    Marshal.FreeCoTaskMem(pNoVarNextTop);
                }
            }
            return retVal;
        }
        #endregion

        #region TASK
        private int GetProgramNo(UInt32 taskstatus)
        {
            // Bits 20–31 hold the program No., e.g. status 0x00500008 → 5. The 12-bit result
            // always fits Int16.
            return (Int16)((taskstatus & TaskStatusPrgNoBitMask) >> 20);
        }

        private TaskStatusType GetTaskStatusType(UInt32 taskstatus)
        {
            // Only Run or Pause come out of here. Bit 3 (value 8) set means Pause, so 0x00500008 →
            // Pause and 0x00500000 → Run.
            TaskStatusType status = TaskStatusType.Run;
            var pausebit = (taskstatus & TaskStatusPauseBitMask);
            if (pausebit != 0)
            {
                status = TaskStatusType.Pause;
            }
            return status;
        }

        private ProgramStatusType GetProgramStatusType(UInt32 prgstatus)
        {
            ProgramStatusType status = ProgramStatusType.Active;
            // Any nonzero value counts as Active.
            if (prgstatus == 0)
            {
                status = ProgramStatusType.Inactive;
            }
            return status;
        }

        /// <summary>
        /// inquire break point
        /// </summary>
        /// <param name="prgNo"> program No has been set break </param>
        /// <param name="breakPoint"> breaking point </param>
        /// <returns> NORMAL=true, ERROR=false </returns>
        public bool GetBreakPoint(Int16 prgNo, out Int16[] breakPoint, out ErrorData errData)
        {
            int ret = RET_FATAL;
            bool retVal = false;
            breakPoint = null;
            errData = null;
            const CommandType cmdType = CommandType.InqBrkPnt;

            StringBuilder bufSend = new StringBuilder(BUF_SEND_SIZE);

            try
            {
                ret = InqBrkPnt_IFReg(bufSend, TYPE_CTL, TERM_ID, SendableByteSize, prgNo);
            }
            catch (Exception err)
            {
                _log.Error(err.Message);
                errData = new ErrorData(cmdType, ErrorType.Failure);
                return retVal;
            }
            if (ret == RET_OK)
            {
                UInt16 errNo;
                SDatAnalysisIFReg sdat = new SDatAnalysisIFReg();

                // analyze the result : response -> retVal
                RES_TYPE resType = AnalyzeFENROREXProtocol("0", bufSend, GetPriority(cmdType), ref sdat, out errNo);
                if (resType == RES_TYPE.OK)
                {
                    // Reply layout: ULONG[0] is the program No. and ULONG[1..10] the ten step Nos.
                    // Each step No. is truncated to 16 bits, so 0xFFFFFFFF reads as -1.
                    breakPoint = new Int16[10];
                    StringBuilder sb = new StringBuilder();
                    for (int i = 0; i < 10; i++)
                    {
                        breakPoint[i] = (short)sdat.Dat.ULONG[i + 1];
                        sb.Append(string.Format("{0} ",breakPoint[i]));
                    }
                    retVal = true;
                    _log.Debug(string.Format("get break point... prgNo={0}, step no={1}", sdat.Dat.ULONG[0],sb.ToString()));
                }
                else
                {
                    // get error retVal
                    errData = SetErrorData(resType, cmdType, sdat, errNo);
                }
            }
            else
            {
               _log.Error("InqBrkPnt_IFReg error");
                errData = new ErrorData(cmdType, ErrorType.Failure);
            }
            return retVal;
        }
        /// <summary>
        /// set breaking point 
        /// </summary>
        /// <param name="prgNo">the No. of program to set break</param>
        /// <param name="breakPoint">the Nos. of step in the program which create a break
        ///                           the size of array = 10 
        ///                           stepNo return = 0 : the break has been canceled
        ///                           stepNo return = -1 : the break is invalid
        /// </param>
        /// <returns> NORMAL=true, ERROR=false </returns>
        public bool SetBreakPoint(Int16 prgNo, Int16[] breakPoint, out ErrorData errData)
        {
            _log.DebugFormat("set break point... prgNo={0}",prgNo);
            int ret = RET_FATAL;
            bool retVal = false;
            errData = null;

            // Always sends ten entries: entries past ten are dropped, and missing ones stay 0.
            // breakPoint must not be null, because it is read before any try block and a null
            // array throws to the caller.
            Int16[] buf = new Int16[10];
            Array.Copy(breakPoint, buf, breakPoint.Length > 10 ? 10 : breakPoint.Length);
            _log.DebugFormat("step no: {0} {1} {2} {3} {4} {5} {6} {7} {8} {9}",buf[0],buf[1],buf[2],buf[3],buf[4],buf[5],buf[6],buf[7],buf[8],buf[9]);
            const CommandType cmdType = CommandType.SetBrkPnt;

            StringBuilder bufSend = new StringBuilder(BUF_SEND_SIZE);

            try
            {
                ret = SetBrkPnt_IFReg(bufSend, TYPE_CTL, TERM_ID, SendableByteSize, prgNo, buf);
            }
            catch (Exception err)
            {
                _log.Error(err.Message);
                errData = new ErrorData(cmdType, ErrorType.Failure);
                return retVal;
            }
            if (ret == RET_OK)
            {
                UInt16 errNo;
                SDatAnalysisIFReg sdat = new SDatAnalysisIFReg();

                // analyze the result : response -> retVal
                RES_TYPE resType = AnalyzeFENROREXProtocol("0", bufSend, GetPriority(cmdType), ref sdat, out errNo);
                if (resType == RES_TYPE.OK)
                {
                    retVal = true;
                }
                else
                {
                    // get error retVal
                    errData = SetErrorData(resType, cmdType, sdat, errNo);
                }
            }
            else
            {
               _log.Error("SetBrkPnt_IFReg error");
                errData = new ErrorData(cmdType, ErrorType.Failure);
            }
            return retVal;
        }

        // execute program 
        public bool ExecuteProgram(Int16 prgNo, out ErrorData errData)
        {
            _log.DebugFormat("execute program... prgNo={0}",prgNo);
            int ret = RET_FATAL;
            bool retVal = false;
            errData = null;
            const CommandType cmdType = CommandType.ExecPrg;

            StringBuilder bufSend = new StringBuilder(BUF_SEND_SIZE);

            try
            {
                // Program control commands (execute, step, restart, pause, stop) pass data format
                // "2" to the pipe. Inquiries and settings pass "0".
                ret = ExecPrg_IFReg(bufSend, TYPE_CTL, TERM_ID, SendableByteSize, prgNo);
            }
            catch (Exception err)
            {
                _log.Error(err.Message);
                errData = new ErrorData(cmdType, ErrorType.Failure);
                return retVal;
            }

            if (ret == RET_OK)
            {
                UInt16 errNo;
                SDatAnalysisIFReg sdat = new SDatAnalysisIFReg();

                // analyze the result : response -> retVal
                RES_TYPE resType = AnalyzeFENROREXProtocol("2", bufSend, GetPriority(cmdType), ref sdat, out errNo);
                if (resType == RES_TYPE.OK)
                {
                    retVal = true;
                }
                else
                {
                    // get error retVal
                    errData = SetErrorData(resType, cmdType, sdat, errNo);
                }
            }
            else
            {
               _log.Error("ExecPrg_IFReg error");
                errData = new ErrorData(cmdType, ErrorType.Failure);
            }
            return retVal;
        }

        public bool ExecuteStepProgram(Int16 prgNo, out ErrorData errData)
        {
            _log.DebugFormat("execute step program... prgNo={0}",prgNo);
            int ret = RET_FATAL;
            bool retVal = false;
            errData = null;
            const CommandType cmdType = CommandType.ExecStepPrg;

            StringBuilder bufSend = new StringBuilder(BUF_SEND_SIZE);

            try
            {
                ret = ExecStepPrg_IFReg(bufSend, TYPE_CTL, TERM_ID, SendableByteSize, prgNo);
            }
            catch (Exception err)
            {
                _log.Error(err.Message);
                errData = new ErrorData(cmdType, ErrorType.Failure);
                return retVal;
            }
            if (ret == RET_OK)
            {
                UInt16 errNo;
                SDatAnalysisIFReg sdat = new SDatAnalysisIFReg();

                // analyze the result : response -> retVal
                RES_TYPE resType = AnalyzeFENROREXProtocol("2", bufSend, GetPriority(cmdType), ref sdat, out errNo);
                if (resType == RES_TYPE.OK)
                {
                    retVal = true;
                }
                else
                {
                    // get error retVal
                    errData = SetErrorData(resType, cmdType, sdat, errNo);
                }
            }
            else
            {
               _log.Error("ExecStepPrg_IFReg error");
                errData = new ErrorData(cmdType, ErrorType.Failure);
            }
            return retVal;
        }

        // restart program
        public bool RestartProgram(Int16 prgNo, out ErrorData errData)
        {
            _log.DebugFormat("restart program... prgNo={0}",prgNo);
            int ret = RET_FATAL;
            bool retVal = false;
            errData = null;
            const CommandType cmdType = CommandType.RestartPrg;

            StringBuilder bufSend = new StringBuilder(BUF_SEND_SIZE);

            try
            {
                ret = RestartPrg_IFReg(bufSend, TYPE_CTL, TERM_ID, SendableByteSize, prgNo);
            }
            catch (Exception err)
            {
                _log.Error(err.Message);
                errData = new ErrorData(cmdType, ErrorType.Failure);
                return retVal;
            }
            if (ret == RET_OK)
            {
                UInt16 errNo;
                SDatAnalysisIFReg sdat = new SDatAnalysisIFReg();

                // analyze the result : response -> retVal
                RES_TYPE resType = AnalyzeFENROREXProtocol("2", bufSend, GetPriority(cmdType), ref sdat, out errNo);
                if (resType == RES_TYPE.OK)
                {
                    retVal = true;
                }
                else
                {
                    // get error retVal
                    errData = SetErrorData(resType, cmdType, sdat, errNo);
                }
            }
            else
            {
               _log.Error("RestartPrg_IFReg error");
                errData = new ErrorData(cmdType, ErrorType.Failure);
            }
            return retVal;
        }

        public bool PauseProgram(Int16 prgNo, out ErrorData errData)
        {
            _log.DebugFormat("pause program... prgNo={0}",prgNo);
            int ret = RET_FATAL;
            bool retVal = false;
            errData = null;
            const CommandType cmdType = CommandType.PausePrg;

            StringBuilder bufSend = new StringBuilder(BUF_SEND_SIZE);

            try
            {
                ret = PausePrg_IFReg(bufSend, TYPE_CTL, TERM_ID, SendableByteSize, prgNo);
            }
            catch (Exception err)
            {
                _log.Error(err.Message);
                errData = new ErrorData(cmdType, ErrorType.Failure);
                return retVal;
            }
            if (ret == RET_OK)
            {
                UInt16 errNo;
                SDatAnalysisIFReg sdat = new SDatAnalysisIFReg();

                // analyze the result : response -> retVal
                RES_TYPE resType = AnalyzeFENROREXProtocol("2", bufSend, GetPriority(cmdType), ref sdat, out errNo);
                if (resType == RES_TYPE.OK)
                {
                    retVal = true;
                }
                else
                {
                    // get error retVal
                    errData = SetErrorData(resType, cmdType, sdat, errNo);
                }
            }
            else
            {
               _log.Error("PausePrg_IFReg error");
                errData = new ErrorData(cmdType, ErrorType.Failure);
            }
            return retVal;
        }

        //stop program
        public bool StopProgram(Int16 prgNo, out ErrorData errData)
        {
            _log.DebugFormat("stop program... prgNo={0}",prgNo);
            int ret = RET_FATAL;
            bool retVal = false;
            errData = null;
            const CommandType cmdType = CommandType.StopPrg;

            StringBuilder bufSend = new StringBuilder(BUF_SEND_SIZE);

            try
            {
                ret = StopPrg_IFReg(bufSend, TYPE_CTL, TERM_ID, SendableByteSize, prgNo);
            }
            catch (Exception err)
            {
                _log.Error(err.Message);
                errData = new ErrorData(cmdType, ErrorType.Failure);
                return retVal;
            }
            if (ret == RET_OK)
            {
                UInt16 errNo;
                SDatAnalysisIFReg sdat = new SDatAnalysisIFReg();

                // analyze the result : response -> retVal
                RES_TYPE resType = AnalyzeFENROREXProtocol("2", bufSend, GetPriority(cmdType), ref sdat, out errNo);
                if (resType == RES_TYPE.OK)
                {
                    retVal = true;
                }
                else
                {
                    // get error retVal
                    errData = SetErrorData(resType, cmdType, sdat, errNo);
                }
            }
            else
            {
               _log.Error("StopPrg_IFReg error");
                errData = new ErrorData(cmdType, ErrorType.Failure);
            }
            return retVal;
        }

        // stop all program
        public bool StopAllProgram(out ErrorData errData)
        {
            _log.Debug("stop all program...");
            int ret = RET_FATAL;
            bool retVal = false;
            errData = null;
            const CommandType cmdType = CommandType.StopPrgAll;

            StringBuilder bufSend = new StringBuilder(BUF_SEND_SIZE);

            try
            {
                ret = StopPrgAll_IFReg(bufSend, TYPE_CTL, TERM_ID, SendableByteSize);
            }
            catch (Exception err)
            {
                _log.Error(err.Message);
                errData = new ErrorData(cmdType, ErrorType.Failure);
                return retVal;
            }
            if (ret == RET_OK)
            {
                UInt16 errNo;
                SDatAnalysisIFReg sdat = new SDatAnalysisIFReg();

                // analyze the result : response -> retVal
                RES_TYPE resType = AnalyzeFENROREXProtocol("2", bufSend, GetPriority(cmdType), ref sdat, out errNo);
                if (resType == RES_TYPE.OK)
                {
                    retVal = true;
                }
                else
                {
                    // get error retVal
                    errData = SetErrorData(resType, cmdType, sdat, errNo);
                }
            }
            else
            {
               _log.Error("StopPrgAll_IFReg error");
                errData = new ErrorData(cmdType, ErrorType.Failure);
            }
            return retVal;
        }

        #endregion
        #region Inquire Status


        /// <summary>
        /// get taks status
        /// </summary>
        /// <param name="taskList"> (OUT) status of the tasks that run a program </param>
        /// <param name="errData"> (OUT) error data </param>
        /// <returns> NORMAL=true, ERROR=false </returns>
        public bool GetTaskStatus(out List<TaskStatus> taskList, out ErrorData errData)
        {
            _log.Debug("get task status...");
            int ret = RET_FATAL;
            // The inquiry starts at task 1 and covers MaxQuantityTask tasks.
            byte idTskTopInq = 1;
            bool retVal = false;
            taskList = null;
            errData = null;
            const CommandType cmdType = CommandType.InqStatTsk;

            StringBuilder bufSend = new StringBuilder(BUF_SEND_SIZE);

            try
            {
                ret = InqStatTsk_IFReg(bufSend, TYPE_CTL, TERM_ID, SendableByteSize, idTskTopInq, (byte)SelCommon.Constants.StaticConstants.ControllerData.MaxQuantityTask);
            }
            catch (Exception err)
            {
                _log.Error(err.Message);
                errData = new ErrorData(cmdType, ErrorType.Failure);
                return retVal;
            }
            if (ret == RET_OK)
            {
                UInt16 errNo;
                SDatAnalysisIFReg sdat = new SDatAnalysisIFReg();

                // analyze the result : response -> retVal
                RES_TYPE resType = AnalyzeFENROREXProtocol("0", bufSend, GetPriority(cmdType), ref sdat, out errNo);
                if (resType == RES_TYPE.OK)
                {
                    taskList = new List<TaskStatus>();
                    StringBuilder sb = new StringBuilder("task status: ");
                    // ULONG[0] is the task count. Each task takes four words after it, and the
                    // second and third hold status and step. For example, count 2 reads ULONG[2],
                    // [3] and then ULONG[6], [7].
                    UInt32 count = sdat.Dat.ULONG[0];
                    for (int i = 1; i < (count * 4) + 1; i+=2)
                    {
                        var status = sdat.Dat.ULONG[++i];
                        var step = sdat.Dat.ULONG[++i];

                        int prgno = GetProgramNo(status);
                        // Entries with program No. 0 are skipped, so the list may be shorter than
                        // count or empty.
                        if(prgno!=0)
                        {
                            taskList.Add(new TaskStatus(prgno,GetTaskStatusType(status),(int)step));
                            sb.Append(string.Format("(prgno={0} status={1:X8}h stepno={2}) ",prgno,status,step));
                        }
                    }
                    retVal = true;
                    _log.Debug(string.Format("{0}",sb.ToString()));
                }
                else
                {
                    // get error retVal
                    errData = SetErrorData(resType, cmdType, sdat, errNo);
                }
            }
            else
            {
               _log.Error("InqStatTsk_IFReg error");
                errData = new ErrorData(cmdType, ErrorType.Failure);
            }

            return retVal;
        }

        /// <summary>
        /// inquire status of a teaching program
        /// </summary>
        /// <param name="prgNo">the No. of program will be inquired. only one program at a time</param>
        /// <param name="prgStatus">(out) executing status of the program</param>
        /// <param name="errData"> (OUT) error data </param>
        /// <returns> NORMAL=true, ERROR=false </returns>
        public bool GetProgramStatus(Int16 prgNo, out  ProgramStatus prgStatus, out ErrorData errData)
        {
            _log.DebugFormat("get program status... prgNo={0}", prgNo);
            int ret = RET_FATAL;
            bool retVal = false;
            prgStatus = null;
            errData = null;
            const CommandType cmdType = CommandType.InqStatPrg;

            StringBuilder bufSend = new StringBuilder(BUF_SEND_SIZE);

            IntPtr lpDst = IntPtr.Zero;
            try
            {

                lpDst = Marshal.AllocCoTaskMem(Marshal.SizeOf(typeof(Int16)));
                Marshal.WriteInt16(lpDst, prgNo);

                try
                {
                    // Asks for one program only. Only RET_OK is accepted afterwards, so a
                    // RET_CONTINUE result ends as Failure.
                    ret = InqStatPrg_IFReg(bufSend, lpDst, TYPE_CTL, ReceivableByteSize, SendableByteSize, TERM_ID, prgNo, 1);
                }
                catch (Exception err)
                {
                    _log.Error(err.Message);
                    errData = new ErrorData(cmdType, ErrorType.Failure);
                    return retVal;
                }
                if (ret == RET_OK)
                {
                    UInt16 errNo;
                    SDatAnalysisIFReg sdat = new SDatAnalysisIFReg();

                    // analyze the result : response -> retVal
                    RES_TYPE resType = AnalyzeFENROREXProtocol("0", bufSend, GetPriority(cmdType), ref sdat, out errNo);
                    if (resType == RES_TYPE.OK)
                    {
                        // Reply layout: ULONG[1] is the program No., ULONG[2] the status (0 →
                        // Inactive), the upper 16 bits of ULONG[3] the error code, and ULONG[5]
                        // the error step; ULONG[4] is not read. For example, ULONG[3] = 0x01230000
                        // → code 0x123.
                        prgStatus = new ProgramStatus((int)sdat.Dat.ULONG[1], GetProgramStatusType(sdat.Dat.ULONG[2]), (int)(sdat.Dat.ULONG[3] >> 16), (int)sdat.Dat.ULONG[5]);
                        retVal = true;

                        _log.Debug(string.Format("PrgNo={0} Status={1:X}h ErrorCode={2:X}h({3:X}h) ErrorStepNo={4}", prgStatus.PrgNo, prgStatus.Status, prgStatus.ErrorCode, sdat.Dat.ULONG[3], prgStatus.ErrorStepNo));
                    }
                    else
                    {
                        // get error retVal
                        errData = SetErrorData(resType, cmdType, sdat, errNo);
                    }
                }
                else
                {
                   _log.Error("InqStatTsk_IFReg error");
                    errData = new ErrorData(cmdType, ErrorType.Failure);
                }
            }
            catch (Exception err)
            {
                _log.Error(err.Message);
                errData = new ErrorData(cmdType, ErrorType.Failure);
                return retVal;
            }
            finally
            {
                if (lpDst != IntPtr.Zero)
                {
                    Marshal.FreeCoTaskMem(lpDst);
                }
            }  
            return retVal;  
        }

        /// <summary>
        /// Immutable result of GetProgramStatus.
        /// </summary>
        public class ProgramStatus
        {
            public int PrgNo { get; private set; }
            public ProgramStatusType Status { get; private set; }
            public int ErrorCode { get; private set; }
            public int ErrorStepNo { get; private set; }
            public ProgramStatus(int prgNo, ProgramStatusType status, int errCode, int errStepNo)
            {
                PrgNo = prgNo;
                Status = status;
                ErrorCode = errCode;
                ErrorStepNo = errStepNo;
            }
        }

        /// <summary>
        /// GetProgramStatusType produces only these two values and maps any nonzero status to
        /// Active.
        /// </summary>
        public enum ProgramStatusType
        {
            Inactive = 0x00, //非稼働
            Active = 0x01 //実行中
        }
        #endregion
    }

}
