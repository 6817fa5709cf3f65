using System;
using System.Data.Common;
using MyLibrary;
using Core.Entity;
using Core.Repository;
using braviLor.Domain;
using braviLor.Interface;

namespace braviLor.Repository
{
    public class cysalinPrePayDtlRepository : GenericADORepository<cysalinPrePayDtl>, IDisposable
    {
        public cysalinPrePayDtlRepository(string pConnectionString, string pProviderName)
            : base(pConnectionString, pProviderName)
        {
        }

        protected override string SelectSQL()
        {
            // Each filter is skipped when its parameter is null, so leaving all seven key
            // parameters null returns the whole table. The ORDER BY follows the key fields, so
            // rows come back grouped by year, then application, then decision and payment numbers.
            string w_SQL = @"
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
            return w_SQL;
        }
        protected override string SelectAnySQL(string pSELECT, string pWHERE, string pORDER)
        {
            // This base query has no filters of its own; the caller's select, where and order
            // parts are merged in by DataBaseExt.SelectExtension.
            string w_SQL = @"
SELECT TOP 100 PERCENT *
    FROM cysalinPrePayDtl A
    WHERE 1 = 1
    ORDER BY  A.cysalinYear ,A.cysalinPrePayYear ,A.cysalinApplyNo ,A.cysalinApplySeq ,A.cysalinDecideSeq ,A.cysalinPrePayNo ,A.cysalinDecideNo    ---A.bnkBankNo, A.bnksBankSubNo
";
            return DataBaseExt.SelectExtension(w_SQL, pSELECT, pWHERE, pORDER);
        }

        protected override string InsertSQL()
        {
            // The column list and the VALUES list are matched by position. Adding or moving a
            // column means changing both lists in the same place.
            string w_SQL = @"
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
            return w_SQL;
        }

        protected override string DeleteSQL(string pWHERE)
        {
            // Each filter has the form (column = @p OR @p IS NULL), so a null parameter drops that
            // filter. If every key parameter is null, the delete matches every row in
            // cysalinPrePayDtl.
            string w_SQL = @"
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
            // The caller's extra where text is merged into the key filters above by
            // DataBaseExt.DeleteSqlExtension.
            return DataBaseExt.DeleteSqlExtension(w_SQL, pWHERE);
        }

        protected override string UpdateSQL(string pSET, string pWHERE)
        {
            // The key columns appear in both SET and WHERE with the same parameters. A matched row
            // therefore keeps its key, so this statement cannot move a row to a new key. A key
            // parameter left null drops that filter and also writes NULL into that column on every
            // matched row.
            string w_SQL = @"
UPDATE A
    SET 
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
            // The caller's set and where parts are merged into this statement by
            // DataBaseExt.UpdateSqlExtension.
            return DataBaseExt.UpdateSqlExtension(w_SQL, pSET, pWHERE);
        }

    }
}
