/*
 * Provides data access for pre-payment detail records: one method draws the next yearly running
 * number, and two delete a cysalinPrePayDtl row identified by five integer keys. The second delete
 * also removes linked actpay and actpayvisa rows. getSystemNo opens its own connection and
 * transaction and passes both to MsDbFun.GetDbTableYearInc. The delete methods hand a
 * parameterized SQL text to DataBaseExt.SelectQueryData. The methods share no state.
 */
using System;
using System.Data.SqlClient;
using ToolsFun;
using MyLibrary;

namespace braviLor.DAT
{
    public class braviLor01
    {
        /// <summary>
        /// 取號
        /// </summary>
        /// <param name="tmpDefault_Year"></param>
        /// <param name="tmpConnectionTxt"></param>
        /// <returns></returns>
        public int getSystemNo(int tmpDefault_Year, string tmpConnectionTxt)
        {
            // The connection and transaction are opened here and passed by ref so the number is
            // drawn inside this method's own transaction.
            SqlConnection myConn = new SqlConnection(tmpConnectionTxt);
            SqlTransaction myTrans = null;
            myConn.Open();
            myTrans = myConn.BeginTransaction();
            try
            {
                // Draws from table actWay, keyed by acwYear = tmpDefault_Year, with counter column
                // acwNo and step 1. int.Parse throws if the returned value's text is not a whole
                // number.
                int _SystemNo = int.Parse(MsDbFun.GetDbTableYearInc("actWay", "acwYear", tmpDefault_Year, "acwNo", 1, false, ref myConn, ref myTrans).ToString());
                // Commit must happen before returning, or the drawn number would not be kept.
                myTrans.Commit();
                return _SystemNo;
            }
            catch (Exception)
            {
                // Any failure skips Commit, and Close in the finally block then rolls back the
                // uncommitted transaction.
                throw;
            }
            finally
            {
                myConn.Close();
            }
        }

        /// <summary>
        /// 刪除tsb明細檔
        /// </summary>
        /// <param name="tmptsbYear"></param>
        /// <param name="tmptsbApplyNo"></param>
        /// <param name="tmptsbDecideNo"></param>
        /// <param name="tmptsbPrePayYear"></param>
        /// <param name="tmptsbPrePayNo"></param>
        public void Del_cysalinPrePayDtl(int tmptsbYear,int tmptsbApplyNo,int tmptsbDecideNo,int tmptsbPrePayYear,int tmptsbPrePayNo)
        {
            // Removes only the detail row; any actpay or actpayvisa rows linked to it stay in
            // place.
            string strSQL2 = @"
DELETE FROM  cysalinPrePayDtl

WHERE cysalinYear=@cysalinYear
AND  cysalinApplyNo=@cysalinApplyNo 
AND  cysalinDecideNo=@cysalinDecideNo
AND  cysalinPrePayYear=@cysalinPrePayYear
AND  cysalinPrePayNo=@cysalinPrePayNo ";
            // Each value binds by name to the matching placeholder, for example tmptsbApplyNo to
            // @cysalinApplyNo.
            SqlParameter[] parameters2 = {
            new SqlParameter("@cysalinYear",tmptsbYear),
            new SqlParameter("@cysalinApplyNo",tmptsbApplyNo),
            new SqlParameter("@cysalinDecideNo",tmptsbDecideNo),
            new SqlParameter("@cysalinPrePayYear",tmptsbPrePayYear),
            new SqlParameter("@cysalinPrePayNo",tmptsbPrePayNo)
            };

            DataBaseExt.SelectQueryData(strSQL2, parameters2);
        }


        /// <summary>
        /// 刪除tsb明細檔及對應之act主檔與明細檔
        /// </summary>
        /// <param name="tmptsbYear"></param>
        /// <param name="tmptsbApplyNo"></param>
        /// <param name="tmptsbDecideNo"></param>
        /// <param name="tmptsbPrePayYear"></param>
        /// <param name="tmptsbPrePayNo"></param>
        public void Del_cysalinPrePayDtl_NoTrigger(int tmptsbYear, int tmptsbApplyNo, int tmptsbDecideNo, int tmptsbPrePayYear, int tmptsbPrePayNo)
        {
            // Order matters: the actpay and actpayvisa deletes find their rows by joining
            // cysalinPrePayDtl, so the detail row must still exist while they run; deleting it first
            // would leave the act rows behind.
            string strSQL2 = @"

--刪除主檔
DELETE AP
FROM   dbo.actpay AS AP
JOIN cysalinPrePayDtl AS Pre
ON AP.acmyear = Pre.cysalinYear
AND AP.acmno = Pre.cysalinApplyNo
AND AP.acppayyear = Pre.cysalinPrePayYear
AND AP.acppayno = Pre.cysalinPayNoMapping
--CASE 才可以刪
JOIN tsbapply AS app
ON app.tsbyear = Pre.cysalinYear
AND app.tsbapplyno = Pre.cysalinApplyNo
WHERE  app.tsbkindnum = 'Case'
AND  Pre.cysalinYear=@cysalinYear
AND  Pre.cysalinApplyNo=@cysalinApplyNo 
AND  Pre.cysalinDecideNo=@cysalinDecideNo
AND  Pre.cysalinPrePayYear=@cysalinPrePayYear
AND  Pre.cysalinPrePayNo=@cysalinPrePayNo;


--刪除act明細檔
DELETE APV
FROM   dbo.actpayvisa AS APV
JOIN cysalinPrePayDtl AS Pre
ON APV.acmyear = Pre.cysalinYear
AND APV.acmno = Pre.cysalinApplyNo
AND APV.acppayyear = Pre.cysalinPrePayYear
AND APV.acppayno = Pre.cysalinPayNoMapping ----預撥號
AND APV.acvno = Pre.cysalinApplySeq
AND APV.acmno1 = Pre.cysalinDecideSeq
AND APV.acvno1 = 1
AND APV.acmno2 = Pre.cysalinDecideSeq
AND APV.acvno2 = 1
AND APV.acvsubno = 1
AND APV.acmnoprv = Pre.cysalinApplyNo
--CASE 才可以刪
JOIN tsbapply AS app
ON app.tsbyear = Pre.cysalinYear
AND app.tsbapplyno = Pre.cysalinApplyNo
WHERE  app.tsbkindnum = 'Case'
AND  Pre.cysalinYear=@cysalinYear
AND  Pre.cysalinApplyNo=@cysalinApplyNo 
AND  Pre.cysalinDecideNo=@cysalinDecideNo
AND  Pre.cysalinPrePayYear=@cysalinPrePayYear
AND  Pre.cysalinPrePayNo=@cysalinPrePayNo ;


--刪除tsb明細檔
DELETE FROM  cysalinPrePayDtl
WHERE cysalinYear=@cysalinYear
AND  cysalinApplyNo=@cysalinApplyNo 
AND  cysalinDecideNo=@cysalinDecideNo
AND  cysalinPrePayYear=@cysalinPrePayYear
AND  cysalinPrePayNo=@cysalinPrePayNo ";
            // One parameter set serves all three statements. The act rows match on
            // cysalinPayNoMapping rather than on cysalinPrePayNo. actpayvisa rows must also have
            // acvno1, acvno2 and acvsubno equal to 1. When tsbapply.tsbkindnum is not 'Case', only
            // the detail row is deleted.
            SqlParameter[] parameters2 = {
            new SqlParameter("@cysalinYear",tmptsbYear),
            new SqlParameter("@cysalinApplyNo",tmptsbApplyNo),
            new SqlParameter("@cysalinDecideNo",tmptsbDecideNo),
            new SqlParameter("@cysalinPrePayYear",tmptsbPrePayYear),
            new SqlParameter("@cysalinPrePayNo",tmptsbPrePayNo)
            };

            // If no detail row matches the five keys, no statement in the batch deletes anything.
            DataBaseExt.SelectQueryData(strSQL2, parameters2);
        }

    }
}
