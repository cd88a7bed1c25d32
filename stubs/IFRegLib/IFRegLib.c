/*
 * Stand-in for IFRegLib.dll, the vendor's native FENROREX frame library that IFRegProtocol
 * (005 FENROREXProtocol.cs) P/Invokes. Written from those declarations and their callers; the
 * frame layout is this stand-in's own, read by stubs/ControllerStandIn/IFRegFrames.cs.
 *
 * Request (ASCII): "!" TT FFF CC W...   TT = terminal id, FFF = function code (CommandType - 1000),
 *                                      CC = controller type, W = 8-hex-digit 32-bit words.
 * Reply OK:        "#" TT FFF 00 W...   the words are decoded into SDatAnalysisIFReg.Dat.ULONG[].
 * Reply error 1:   "#" TT FFF 80 E D X Y   E = error no., D = detail no., X Y = error data 1/2.
 * Reply error 2:   "&" TT EEE FFF       EEE = error code.
 * Returns: NORMAL=0, MORE_DATA=1, FUNC_ERR=-9.
 */
#include <stdint.h>
#include <stdio.h>
#include <string.h>
#include <stdlib.h>

#define NORMAL 0
#define MORE_DATA 1
#define FUNC_ERR (-9)
#define MAX_WORDS 250           /* words of one reply that fit the 1024-byte analysis union */
#define BUF_LIMIT 4000          /* caller's send buffer holds 4096 chars */

enum { F_InqBufSizScif, F_InqPort, F_SetCndSetPort, F_CmndSetPort, F_SetPortOne, F_InqDbgFltrInPort,
       F_SetCndSetDbgFltrPort, F_CmndSetDbgFltrPort, F_SetDbgFltrPortOne, F_SetDbgFltrPortAll, F_InqFlg,
       F_SetCndSetFlg, F_CmndSetFlg, F_SetFlgOne, F_InqVarItg, F_InqVarReal, F_SetVarItg, F_SetVarReal,
       F_InqBrkPnt, F_SetBrkPnt, F_ExecPrg, F_ExecStepPrg, F_RestartPrg, F_PausePrg, F_StopPrg, F_StopPrgAll,
       F_InqStatTsk, F_InqStatPrg, F_Count };

typedef struct { uint16_t IdFnc; union { uint32_t ULONG[256]; uint16_t USHORT[512]; uint8_t BYTE[1024]; } Dat; } SDatAnalysisIFReg;
typedef int (*FuncRcv)(SDatAnalysisIFReg **ppDst, uint8_t typCtl, const char *pRcvDat);
typedef struct { uint16_t IdFnc, IdFieldTop, IdFieldBtm; FuncRcv funcRcv; uint16_t ValueTimeOut; uint8_t TypSioCmnd, FlgRsp; } STblIdFncIFReg;

static __thread SDatAnalysisIFReg result;

/* writes the request header and n words */
static int frame(char *buf, uint8_t typCtl, uint8_t idTerm, int fnc, const uint32_t *w, int n)
{
    int len = sprintf(buf, "!%02X%03X%02X", idTerm, fnc, typCtl);
    if (len + 8 * n > BUF_LIMIT) return FUNC_ERR;
    for (int i = 0; i < n; i++) len += sprintf(buf + len, "%08X", w[i]);
    return NORMAL;
}

static int hexval(const char *s, int n, uint32_t *v)
{
    char tmp[9];
    char *end;
    if ((int)strlen(s) < n) return 0;
    memcpy(tmp, s, n);
    tmp[n] = 0;
    *v = (uint32_t)strtoul(tmp, &end, 16);
    return end == tmp + n;
}

/* words a reply may carry beside 'head' leading words, by the controller's receivable byte size */
static int reply_words(uint32_t sizByteReceivable, int head)
{
    int words = MAX_WORDS;
    if (sizByteReceivable >= 8 && (int)((sizByteReceivable - 8) / 8) < words) words = (int)(sizByteReceivable - 8) / 8;
    return words - head;
}

/* decodes the words of an OK reply "#TTFFF00W..." */
static int decode_reply(SDatAnalysisIFReg **ppDst, uint8_t typCtl, const char *pRcvDat)
{
    uint32_t fnc, st;
    int i = 0;
    const char *p;
    (void)typCtl;
    if (pRcvDat == NULL || pRcvDat[0] != '#' || !hexval(pRcvDat + 3, 3, &fnc) || !hexval(pRcvDat + 6, 2, &st)) return FUNC_ERR;
    memset(&result, 0, sizeof result);
    result.IdFnc = (uint16_t)fnc;
    for (p = pRcvDat + 8; i < 256 && hexval(p, 8, &result.Dat.ULONG[i]); p += 8) i++;
    if (*p != 0 && *p != '\r') return FUNC_ERR;
    *ppDst = &result;
    return NORMAL;
}

int SearchTblFromFENROREXPrtIFReg(STblIdFncIFReg *pTblDat, const char *pTopStrPrt)
{
    uint32_t fnc;
    if (pTblDat == NULL || pTopStrPrt == NULL || pTopStrPrt[0] != '!' || !hexval(pTopStrPrt + 3, 3, &fnc) || fnc >= F_Count) return FUNC_ERR;
    memset(pTblDat, 0, sizeof *pTblDat);
    pTblDat->IdFnc = (uint16_t)fnc;
    pTblDat->IdFieldTop = 0;
    pTblDat->IdFieldBtm = 255;
    pTblDat->funcRcv = decode_reply;
    pTblDat->ValueTimeOut = (fnc >= F_ExecPrg && fnc <= F_StopPrgAll) ? 3000 : 1000;
    pTblDat->FlgRsp = 1;
    return NORMAL;
}

int FncAnalyzeRspErr_IFReg(SDatAnalysisIFReg **ppDst, uint16_t *pNoErr, uint16_t *pNoErrDtl, uint8_t typCtl, const char *pRcvDat)
{
    uint32_t no, dtl, st;
    (void)typCtl;
    if (pRcvDat == NULL || pRcvDat[0] != '#' || !hexval(pRcvDat + 6, 2, &st) || !(st & 0x80)
        || !hexval(pRcvDat + 8, 8, &no) || !hexval(pRcvDat + 16, 8, &dtl)) return FUNC_ERR;
    memset(&result, 0, sizeof result);
    hexval(pRcvDat + 3, 3, &st);
    result.IdFnc = (uint16_t)st;
    hexval(pRcvDat + 24, 8, &result.Dat.ULONG[0]);
    hexval(pRcvDat + 32, 8, &result.Dat.ULONG[1]);
    *pNoErr = (uint16_t)no;
    *pNoErrDtl = (uint16_t)dtl;
    *ppDst = &result;
    return NORMAL;
}

int InqBufSizScif_IFReg(char *buf, uint8_t typCtl, uint8_t idTerm, uint32_t sizByteSendable)
{
    uint32_t w[1] = { sizByteSendable };
    return frame(buf, typCtl, idTerm, F_InqBufSizScif, w, 1);
}

/* one part of a range inquiry: from *next up to top+qnt, as many as one reply holds */
static int range_part(char *buf, int fnc, uint8_t typCtl, uint8_t idTerm, uint32_t head0, int hasHead0,
                      int next, int top, int qnt, int perWord, int wordsAvail, int *partTop)
{
    int left = top + qnt - next;
    int max = wordsAvail * perWord;
    uint32_t w[3];
    int n = 0, cnt, ret;
    if (qnt <= 0 || left <= 0 || next < top || max <= 0) return FUNC_ERR;
    cnt = left < max ? left : max;
    if (hasHead0) w[n++] = head0;
    w[n++] = (uint32_t)next;
    w[n++] = (uint32_t)cnt;
    ret = frame(buf, typCtl, idTerm, fnc, w, n);
    if (ret != NORMAL) return ret;
    *partTop = next + cnt;
    return next + cnt < top + qnt ? MORE_DATA : NORMAL;
}

int InqPort_IFReg(char *buf, int16_t *pNoPortNextTop, uint8_t typCtl, uint32_t sizByteReceivable, uint32_t sizByteSendable,
                  uint8_t idTerm, int16_t noPortInqTop, int16_t qntPortInq)
{
    int nextTop = 0, ret;
    (void)sizByteSendable;
    ret = range_part(buf, F_InqPort, typCtl, idTerm, 0, 0, *pNoPortNextTop, noPortInqTop, qntPortInq, 32,
                     reply_words(sizByteReceivable, 2), &nextTop);
    if (ret >= 0) *pNoPortNextTop = (int16_t)nextTop;
    return ret;
}

int SetCndSetPort_IFReg(char *buf, uint8_t typCtl, uint8_t idTerm, uint32_t sizByteSendable, int16_t noPortSetTop, int16_t qntPortSet, uint32_t ptn)
{
    uint32_t w[3] = { (uint32_t)noPortSetTop, (uint32_t)qntPortSet, ptn };
    (void)sizByteSendable;
    if (qntPortSet <= 0 || qntPortSet > 32) return FUNC_ERR;
    return frame(buf, typCtl, idTerm, F_SetCndSetPort, w, 3);
}

int CmndSetPort_IFReg(char *buf, uint8_t typCtl, uint8_t idTerm, uint32_t sizByteSendable)
{
    (void)sizByteSendable;
    return frame(buf, typCtl, idTerm, F_CmndSetPort, NULL, 0);
}

int SetPortOne_IFReg(char *buf, uint8_t typCtl, uint8_t idTerm, uint32_t sizByteSendable, int16_t noPortSet, int32_t state)
{
    uint32_t w[2] = { (uint32_t)noPortSet, state > 0 ? 1u : 0u };
    (void)sizByteSendable;
    return frame(buf, typCtl, idTerm, F_SetPortOne, w, 2);
}

int InqDbgFltrInPort_IFReg(char *buf, int16_t *pNoPortNextTop, uint8_t typCtl, uint32_t sizByteReceivable, uint32_t sizByteSendable,
                           uint8_t idTerm, int16_t noPortInqTop, int16_t qntPortInq)
{
    int nextTop = 0, ret;
    (void)sizByteSendable;
    ret = range_part(buf, F_InqDbgFltrInPort, typCtl, idTerm, 0, 0, *pNoPortNextTop, noPortInqTop, qntPortInq, 16,
                     reply_words(sizByteReceivable, 2), &nextTop);
    if (ret >= 0) *pNoPortNextTop = (int16_t)nextTop;
    return ret;
}

int SetCndSetDbgFltrPort_IFReg(char *buf, uint8_t typCtl, uint8_t idTerm, uint32_t sizByteSendable, int16_t noPortSetTop, int16_t qntPortSet, const uint32_t *ptn)
{
    uint32_t w[2 + 64];
    int words = (qntPortSet + 15) / 16;
    (void)sizByteSendable;
    if (qntPortSet <= 0 || words > 64 || ptn == NULL) return FUNC_ERR;
    w[0] = (uint32_t)noPortSetTop;
    w[1] = (uint32_t)qntPortSet;
    memcpy(w + 2, ptn, words * sizeof(uint32_t));
    return frame(buf, typCtl, idTerm, F_SetCndSetDbgFltrPort, w, 2 + words);
}

int CmndSetDbgFltrPort_IFReg(char *buf, uint8_t typCtl, uint8_t idTerm, uint32_t sizByteSendable)
{
    (void)sizByteSendable;
    return frame(buf, typCtl, idTerm, F_CmndSetDbgFltrPort, NULL, 0);
}

int SetDbgFltrPortOne_IFReg(char *buf, uint8_t typCtl, uint8_t idTerm, uint32_t sizByteSendable, int16_t noPortSet, int32_t state)
{
    uint32_t w[2] = { (uint32_t)noPortSet, (uint32_t)state & 3u };
    (void)sizByteSendable;
    return frame(buf, typCtl, idTerm, F_SetDbgFltrPortOne, w, 2);
}

int SetDbgFltrPortAll_IFReg(char *buf, uint8_t typCtl, uint8_t idTerm, uint32_t sizByteSendable, uint8_t typFltr, uint8_t typInPort)
{
    uint32_t w[2] = { typFltr, typInPort };
    (void)sizByteSendable;
    if (typFltr != 1 && typFltr != 2) return FUNC_ERR;
    return frame(buf, typCtl, idTerm, F_SetDbgFltrPortAll, w, 2);
}

int InqFlg_IFReg(char *buf, uint8_t typCtl, uint8_t idTerm, uint32_t sizByteSendable, int16_t noPrgInq, uint16_t noFlgInqTop, uint16_t qntFlgInq)
{
    uint32_t w[3] = { (uint32_t)noPrgInq, noFlgInqTop, qntFlgInq };
    (void)sizByteSendable;
    if (qntFlgInq == 0 || qntFlgInq > (MAX_WORDS - 3) * 32) return FUNC_ERR;
    return frame(buf, typCtl, idTerm, F_InqFlg, w, 3);
}

int SetCndSetFlg_IFReg(char *buf, uint8_t typCtl, uint8_t idTerm, uint32_t sizByteSendable, int16_t noPrgSet, int16_t noFlgSetTop, int16_t qntFlgSet, uint32_t ptn)
{
    uint32_t w[4] = { (uint32_t)noPrgSet, (uint32_t)noFlgSetTop, (uint32_t)qntFlgSet, ptn };
    (void)sizByteSendable;
    if (qntFlgSet <= 0 || qntFlgSet > 32) return FUNC_ERR;
    return frame(buf, typCtl, idTerm, F_SetCndSetFlg, w, 4);
}

int CmndSetFlg_IFReg(char *buf, uint8_t typCtl, uint8_t idTerm, uint32_t sizByteSendable, int16_t noPrgSet)
{
    uint32_t w[1] = { (uint32_t)noPrgSet };
    (void)sizByteSendable;
    return frame(buf, typCtl, idTerm, F_CmndSetFlg, w, 1);
}

int SetFlgOne_IFReg(char *buf, uint8_t typCtl, uint8_t idTerm, uint32_t sizByteSendable, int16_t noPrgSet, int16_t noFlgSet, int32_t state)
{
    uint32_t w[3] = { (uint32_t)noPrgSet, (uint32_t)noFlgSet, state > 0 ? 1u : 0u };
    (void)sizByteSendable;
    return frame(buf, typCtl, idTerm, F_SetFlgOne, w, 3);
}

int InqVarItg_IFReg(char *buf, int32_t *pNoVarNextTop, uint8_t typCtl, uint32_t sizByteReceivable, uint32_t sizByteSendable,
                    uint8_t idTerm, int16_t noPrgInq, int16_t noVarInqTop, int16_t qntVarInq)
{
    int nextTop = 0, ret;
    (void)sizByteSendable;
    ret = range_part(buf, F_InqVarItg, typCtl, idTerm, (uint32_t)noPrgInq, 1, *pNoVarNextTop, noVarInqTop, qntVarInq, 1,
                     reply_words(sizByteReceivable, 3), &nextTop);
    if (ret >= 0) *pNoVarNextTop = nextTop;
    return ret;
}

int InqVarReal_IFReg(char *buf, int32_t *pNoVarNextTop, uint8_t typCtl, uint32_t sizByteReceivable, uint32_t sizByteSendable,
                     uint8_t idTerm, int16_t noPrgInq, int16_t noVarInqTop, int16_t qntVarInq)
{
    int nextTop = 0, ret;
    (void)sizByteSendable;
    ret = range_part(buf, F_InqVarReal, typCtl, idTerm, (uint32_t)noPrgInq, 1, *pNoVarNextTop, noVarInqTop, qntVarInq, 1,
                     reply_words(sizByteReceivable, 3) / 2, &nextTop);
    if (ret >= 0) *pNoVarNextTop = nextTop;
    return ret;
}

/* variable writes: words = program, top, count, then each value (a real as its high and low word) */
static int set_vars(char *buf, int fnc, int32_t *pNoVarNextTop, uint8_t typCtl, uint8_t idTerm, uint32_t sizByteSendable,
                    int16_t noPrgSet, int16_t noVarSetTop, int16_t qntVarSet, const void *pSrc, int isReal)
{
    uint32_t w[3 + 2 * 32];
    int n = 3, next = *pNoVarNextTop, left = noVarSetTop + qntVarSet - next, cnt, i;
    int max = sizByteSendable >= 40 ? (int)(sizByteSendable - 8 - 24) / (isReal ? 16 : 8) : 32;
    if (max > 32) max = 32;
    if (pSrc == NULL || qntVarSet <= 0 || left <= 0 || next < noVarSetTop || max <= 0) return FUNC_ERR;
    cnt = left < max ? left : max;
    w[0] = (uint32_t)noPrgSet;
    w[1] = (uint32_t)next;
    w[2] = (uint32_t)cnt;
    for (i = next - noVarSetTop; i < next - noVarSetTop + cnt; i++)
    {
        if (isReal)
        {
            uint64_t bits;
            memcpy(&bits, (const char *)pSrc + 8 * i, 8);
            w[n++] = (uint32_t)(bits >> 32);
            w[n++] = (uint32_t)bits;
        }
        else memcpy(&w[n++], (const char *)pSrc + 4 * i, 4);
    }
    if (frame(buf, typCtl, idTerm, fnc, w, n) != NORMAL) return FUNC_ERR;
    *pNoVarNextTop = next + cnt;
    return next + cnt < noVarSetTop + qntVarSet ? MORE_DATA : NORMAL;
}

int SetVarItg_IFReg(char *buf, int32_t *pNoVarNextTop, uint8_t typCtl, uint8_t idTerm, uint32_t sizByteSendable,
                    int16_t noPrgSet, int16_t noVarSetTop, int16_t qntVarSet, const void *pSrc)
{
    return set_vars(buf, F_SetVarItg, pNoVarNextTop, typCtl, idTerm, sizByteSendable, noPrgSet, noVarSetTop, qntVarSet, pSrc, 0);
}

int SetVarReal_IFReg(char *buf, int32_t *pNoVarNextTop, uint8_t typCtl, uint8_t idTerm, uint32_t sizByteSendable,
                     int16_t noPrgSet, int16_t noVarSetTop, int16_t qntVarSet, const void *pSrc)
{
    return set_vars(buf, F_SetVarReal, pNoVarNextTop, typCtl, idTerm, sizByteSendable, noPrgSet, noVarSetTop, qntVarSet, pSrc, 1);
}

int InqBrkPnt_IFReg(char *buf, uint8_t typCtl, uint8_t idTerm, uint32_t sizByteSendable, int16_t noPrg)
{
    uint32_t w[1] = { (uint32_t)noPrg };
    (void)sizByteSendable;
    return frame(buf, typCtl, idTerm, F_InqBrkPnt, w, 1);
}

int SetBrkPnt_IFReg(char *buf, uint8_t typCtl, uint8_t idTerm, uint32_t sizByteSendable, int16_t noPrg, const int16_t *brkPnt)
{
    uint32_t w[11];
    (void)sizByteSendable;
    if (brkPnt == NULL) return FUNC_ERR;
    w[0] = (uint32_t)noPrg;
    for (int i = 0; i < 10; i++) w[i + 1] = (uint32_t)(int32_t)brkPnt[i];
    return frame(buf, typCtl, idTerm, F_SetBrkPnt, w, 11);
}

static int run_control(char *buf, int fnc, uint8_t typCtl, uint8_t idTerm, int16_t noPrg)
{
    uint32_t w[1] = { (uint32_t)noPrg };
    return frame(buf, typCtl, idTerm, fnc, w, 1);
}

int ExecPrg_IFReg(char *buf, uint8_t typCtl, uint8_t idTerm, uint32_t sizByteSendable, int16_t noPrg)
{ (void)sizByteSendable; return run_control(buf, F_ExecPrg, typCtl, idTerm, noPrg); }

int ExecStepPrg_IFReg(char *buf, uint8_t typCtl, uint8_t idTerm, uint32_t sizByteSendable, int16_t noPrg)
{ (void)sizByteSendable; return run_control(buf, F_ExecStepPrg, typCtl, idTerm, noPrg); }

int RestartPrg_IFReg(char *buf, uint8_t typCtl, uint8_t idTerm, uint32_t sizByteSendable, int16_t noPrg)
{ (void)sizByteSendable; return run_control(buf, F_RestartPrg, typCtl, idTerm, noPrg); }

int PausePrg_IFReg(char *buf, uint8_t typCtl, uint8_t idTerm, uint32_t sizByteSendable, int16_t noPrg)
{ (void)sizByteSendable; return run_control(buf, F_PausePrg, typCtl, idTerm, noPrg); }

int StopPrg_IFReg(char *buf, uint8_t typCtl, uint8_t idTerm, uint32_t sizByteSendable, int16_t noPrg)
{ (void)sizByteSendable; return run_control(buf, F_StopPrg, typCtl, idTerm, noPrg); }

int StopPrgAll_IFReg(char *buf, uint8_t typCtl, uint8_t idTerm, uint32_t sizByteSendable)
{
    (void)sizByteSendable;
    return frame(buf, typCtl, idTerm, F_StopPrgAll, NULL, 0);
}

int InqStatTsk_IFReg(char *buf, uint8_t typCtl, uint8_t idTerm, uint32_t sizByteSendable, uint8_t idTskTopInq, uint8_t qntTskInq)
{
    uint32_t w[2] = { idTskTopInq, qntTskInq };
    (void)sizByteSendable;
    if (qntTskInq == 0 || qntTskInq > (MAX_WORDS - 1) / 4) return FUNC_ERR;
    return frame(buf, typCtl, idTerm, F_InqStatTsk, w, 2);
}

int InqStatPrg_IFReg(char *buf, int16_t *pNoPrgNextTop, uint8_t typCtl, uint32_t sizByteReceivable, uint32_t sizByteSendable,
                     uint8_t idTerm, int16_t noPrgInqTop, int16_t qntPrgInq)
{
    int nextTop = 0, ret;
    (void)sizByteSendable;
    /* reply: count, then 5 words per program */
    ret = range_part(buf, F_InqStatPrg, typCtl, idTerm, 0, 0, *pNoPrgNextTop, noPrgInqTop, qntPrgInq, 1,
                     reply_words(sizByteReceivable, 1) / 5, &nextTop);
    if (ret >= 0) *pNoPrgNextTop = (int16_t)nextTop;
    return ret;
}
