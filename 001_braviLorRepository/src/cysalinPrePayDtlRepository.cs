/*
 * Builds the SQL text for the cysalinPrePayDtl table, one string per operation: update, delete,
 * insert, a key-filtered select and a select shaped by caller fragments. The update, delete and
 * filtered select share seven optional key filters, each written as "column = @param OR @param IS
 * NULL", so a null parameter removes that filter. Insert and the filtered select return their text
 * unchanged, while update, delete and the fragment select pass it to extension methods along with
 * the caller's strings. The class keeps no state of its own beyond what the constructor forwards
 * to the base. The bnk and bnks lines inside the SQL are SQL comments and take no part in any
 * statement.
 */
using System;
using System.Data.Common;
using MyLibrary;
using Core.Interface;
using Core.Repository;
using braviLor.Domain;
using braviLor.Interface;


namespace braviLor.Repository
{
    /// <summary>
    /// Repository for cysalinPrePayDtl rows: each override returns only SQL text, and the base class is
    /// left to bind the @ parameters and run it.
    /// </summary>
    public class cysalinPrePayDtlRepository : GenericADORepository<cysalinPrePayDtl>, IDisposable 
    {
		#region Constructor
        /// <summary>
        /// Forwards the connection string and provider name to the base unchanged and stores
        /// nothing itself.
        /// </summary>
        public cysalinPrePayDtlRepository(string pConnectionString, string pProviderName) : 
            base(pConnectionString, pProviderName)
        {

        }
		#endregion

        #region SQL 指令

        /// <summary>
        /// 更新 SQL 
        /// </summary>
        /// <param name="pSET">更新集合欄位</param>
        /// <param name="pWHERE">更新條件</param>
        protected override string UpdateSQL(string pSET, string pWHERE)
        {
            // The SET list writes all 26 columns, including the seven key columns, from the same
            // parameters the WHERE clause filters on. A key parameter left null therefore both
            // widens the match and is written as that column's new value. Example: with only
            // @cysalinApplyNo and @cysalinApplySeq set, every row matching those two is changed,
            // and its cysalinYear is set to the null @cysalinYear. A caller updating one row
            // should supply every key.
            string sSQL = @"
UPDATE A
    SET 
	    -- bnkBankNo = @bnkBankNo
        --,bnksBankSubNo = @bnksBankSubNo
        --,bnksBankSubName = @bnksBankSubName
        --,bnksBankSubAlias = @bnksBankSubAlias
        --,bnksToBankSubNo = @bnksToBankSubNo
        --,bnksToBankSubDate = @bnksToBankSubDate
        --,bnksOldName = @bnksOldName
        --,bnksMemo = @bnksMemo
        --,bnksCreateDate = @bnksCreateDate
        --,bnksStopFlag = @bnksStopFlag
        --,bnksStopDate = @bnksStopDate
		cysalinYear = @cysalinYear,
cysalinApplyNo = @cysalinApplyNo,
cysalinDecideNo = @cysalinDecideNo,
cysalinPrePayYear = @cysalinPrePayYear,
cysalinPrePayNo = @cysalinPrePayNo,
cysalinApplySeq = @cysalinApplySeq,
cysalinDecideSeq = @cysalinDecideSeq,
cysalinPayeeNo = @cysalinPayeeNo,
cysalinPayeeName = @cysalinPayeeName,
cysalinOutlayYear = @cysalinOutlayYear,
cysalinOutlayCode = @cysalinOutlayCode,
cysalinBgtSourceCode = @cysalinBgtSourceCode,
cysalinAccKind = @cysalinAccKind,
cysalinBizCode = @cysalinBizCode,
cysalinMoney = @cysalinMoney,
cysalinMemo = @cysalinMemo,
cysalinPlanCode = @cysalinPlanCode,
cysalinExchNo = @cysalinExchNo,
cysalinExchMakeDate = @cysalinExchMakeDate,
cysalinExchPassDate = @cysalinExchPassDate,
cysalinBgtDepCode=@cysalinBgtDepCode,
tsbtemp=@tsbtemp,
cysalinPayNoMapping=@cysalinPayNoMapping,
cysalinGroupNo=@cysalinGroupNo,
FK_VisaNo=@FK_VisaNo,
FK_DetailNo=@FK_DetailNo

    FROM cysalinPrePayDtl A
    WHERE 1 = 1
    --AND (A.bnkBankNo = @bnkBankNo OR @bnkBankNo IS NULL)
    --AND (A.bnksBankSubNo = @bnksBankSubNo OR @bnksBankSubNo IS NULL)
	AND (A.cysalinYear = @cysalinYear OR @cysalinYear IS NULL)
AND (A.cysalinPrePayYear = @cysalinPrePayYear OR @cysalinPrePayYear IS NULL)
AND (A.cysalinApplyNo = @cysalinApplyNo OR @cysalinApplyNo IS NULL)
AND (A.cysalinApplySeq = @cysalinApplySeq OR @cysalinApplySeq IS NULL)
AND (A.cysalinDecideSeq = @cysalinDecideSeq OR @cysalinDecideSeq IS NULL)
AND (A.cysalinPrePayNo = @cysalinPrePayNo OR @cysalinPrePayNo IS NULL)
AND (A.cysalinDecideNo = @cysalinDecideNo OR @cysalinDecideNo IS NULL)

";

            // The caller's pSET and pWHERE strings are combined with this text by
            // UpdateSqlExtension, so the statement that finally runs is whatever that method
            // returns.
            return sSQL.UpdateSqlExtension(pSET,pWHERE);
        }

        /// <summary>
        /// 刪除 SQL
        /// </summary>
        /// <param name="pWHERE">刪除條件</param>
        protected override string DeleteSQL(string pWHERE)
        {
            // The filters are the same optional ones as in UpdateSQL, so a call with every key
            // parameter null deletes every row in cysalinPrePayDtl.
            string sSQL = @"
DELETE A
    FROM cysalinPrePayDtl A
    WHERE 1 = 1
    --AND (A.bnkBankNo = @bnkBankNo OR @bnkBankNo IS NULL)
    --AND (A.bnksBankSubNo = @bnksBankSubNo OR @bnksBankSubNo IS NULL)
	AND (A.cysalinYear = @cysalinYear OR @cysalinYear IS NULL)
AND (A.cysalinPrePayYear = @cysalinPrePayYear OR @cysalinPrePayYear IS NULL)
AND (A.cysalinApplyNo = @cysalinApplyNo OR @cysalinApplyNo IS NULL)
AND (A.cysalinApplySeq = @cysalinApplySeq OR @cysalinApplySeq IS NULL)
AND (A.cysalinDecideSeq = @cysalinDecideSeq OR @cysalinDecideSeq IS NULL)
AND (A.cysalinPrePayNo = @cysalinPrePayNo OR @cysalinPrePayNo IS NULL)
AND (A.cysalinDecideNo = @cysalinDecideNo OR @cysalinDecideNo IS NULL)

";

            // As with updates, the caller's pWHERE is combined with this text by
            // DeleteSqlExtension rather than being used directly here.
            return sSQL.DeleteSqlExtension(pWHERE);
        }

        /// <summary>
        /// 新增 SQL
        /// </summary>
        protected override string InsertSQL()
        {
            // The column list and the VALUES list each hold the same 26 names in the same order,
            // and values are matched to columns by position. A column added to or removed from one
            // list must change at the same position in the other.
            string sSQL = @"
INSERT INTO cysalinPrePayDtl
    (
	--  bnkBankNo, bnksBankSubNo, bnksBankSubName, bnksBankSubAlias, bnksToBankSubNo
    --, bnksToBankSubDate, bnksOldName, bnksMemo, bnksCreateDate, bnksStopFlag
    --, bnksStopDate
	  cysalinYear,
cysalinApplyNo,
cysalinDecideNo,
cysalinPrePayYear,
cysalinPrePayNo,
cysalinApplySeq,
cysalinDecideSeq,
cysalinPayeeNo,
cysalinPayeeName,
cysalinOutlayYear,
cysalinOutlayCode,
cysalinBgtSourceCode,
cysalinAccKind,
cysalinBizCode,
cysalinMoney,
cysalinMemo,
cysalinPlanCode,
cysalinExchNo,
cysalinExchMakeDate,
cysalinExchPassDate,
cysalinBgtDepCode,
tsbtemp,
cysalinPayNoMapping,
cysalinGroupNo,
FK_VisaNo,
FK_DetailNo
	)
VALUES
    (
	--@bnkBankNo, @bnksBankSubNo, @bnksBankSubName, @bnksBankSubAlias, @bnksToBankSubNo
    --, @bnksToBankSubDate, @bnksOldName, @bnksMemo, @bnksCreateDate, @bnksStopFlag
    --, @bnksStopDate
	 @cysalinYear,
@cysalinApplyNo,
@cysalinDecideNo,
@cysalinPrePayYear,
@cysalinPrePayNo,
@cysalinApplySeq,
@cysalinDecideSeq,
@cysalinPayeeNo,
@cysalinPayeeName,
@cysalinOutlayYear,
@cysalinOutlayCode,
@cysalinBgtSourceCode,
@cysalinAccKind,
@cysalinBizCode,
@cysalinMoney,
@cysalinMemo,
@cysalinPlanCode,
@cysalinExchNo,
@cysalinExchMakeDate,
@cysalinExchPassDate,
@cysalinBgtDepCode,
@tsbtemp,
@cysalinPayNoMapping,
@cysalinGroupNo,
@FK_VisaNo,
@FK_DetailNo
	)
";

            // No caller fragments apply to inserts, so the text is returned exactly as written.
            return sSQL;
        }

        /// <summary>
        /// 自定義查詢SQL指令 RETURN SQL 
        /// </summary>
        /// <param name="pSELECT">選取欄位</param>
        /// <param name="pWHERE">選取條件</param>
        /// <param name="pORDER">排序欄位 ASC/DESC</param>
        protected override string SelectAnySQL(string pSELECT, string pWHERE, string pORDER)
        {
            // This base text has no filters. "WHERE 1 = 1" keeps the clause valid when it holds no
            // conditions, and the rows come back ordered by the seven key columns.
            string sSQL = @"
SELECT TOP 100 PERCENT *
    FROM cysalinPrePayDtl A
    WHERE 1 = 1
    ORDER BY  A.cysalinYear ,A.cysalinPrePayYear ,A.cysalinApplyNo ,A.cysalinApplySeq ,A.cysalinDecideSeq ,A.cysalinPrePayNo ,A.cysalinDecideNo    ---A.bnkBankNo, A.bnksBankSubNo
";

            // The caller's select list, conditions and sort order are combined with the base text
            // by SelectExtension.
            return sSQL.SelectExtension(pSELECT, pWHERE, pORDER);
        }

        /// <summary>
        /// 查詢SQL指令
        /// </summary>
        protected override string SelectSQL()
        {
            // A key parameter that is null drops its filter. Example: with only @cysalinPrePayNo
            // set, every row with that prepay number is returned across all years and
            // applications. With all seven null, the whole table is returned, sorted by the keys.
            string sSQL = @"
SELECT TOP 100 PERCENT *
    FROM cysalinPrePayDtl A
    WHERE 1 = 1
    --AND (A.bnkBankNo = @bnkBankNo OR @bnkBankNo IS NULL)
    --AND (A.bnksBankSubNo = @bnksBankSubNo OR @bnksBankSubNo IS NULL)
	  AND (A.cysalinYear = @cysalinYear OR @cysalinYear IS NULL)
AND (A.cysalinPrePayYear = @cysalinPrePayYear OR @cysalinPrePayYear IS NULL)
AND (A.cysalinApplyNo = @cysalinApplyNo OR @cysalinApplyNo IS NULL)
AND (A.cysalinApplySeq = @cysalinApplySeq OR @cysalinApplySeq IS NULL)
AND (A.cysalinDecideSeq = @cysalinDecideSeq OR @cysalinDecideSeq IS NULL)
AND (A.cysalinPrePayNo = @cysalinPrePayNo OR @cysalinPrePayNo IS NULL)
AND (A.cysalinDecideNo = @cysalinDecideNo OR @cysalinDecideNo IS NULL)

    ORDER BY  A.cysalinYear ,A.cysalinPrePayYear ,A.cysalinApplyNo ,A.cysalinApplySeq ,A.cysalinDecideSeq ,A.cysalinPrePayNo ,A.cysalinDecideNo    --A.bnkBankNo, A.bnksBankSubNo
";

            // Returned without any extension call, so callers can only narrow this query through
            // the seven key parameters.
            return sSQL;
        }
		#endregion	
    }
}
