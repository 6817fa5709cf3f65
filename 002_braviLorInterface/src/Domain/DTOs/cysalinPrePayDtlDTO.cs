/*
 * Holds the same nullable columns as the cysalinPrePayDtl entity and has no logic of its own.
 * Program fills one from a selected entity through an IMapper built from cysalinPrePayDtlProfile,
 * then reads cysalinApplyNo and cysalinMoney from it.
 */
namespace braviLor.Domain.DTOs
{
    /// <summary>
    /// Transfer object of cysalinPrePayDtl, with the same properties as the entity.
    /// </summary>
    public class cysalinPrePayDtlDTO
    {
        /// <summary>
        /// The first seven properties mirror the entity fields that tsbPrePayDtlService fills from
        /// its seven arguments when it deletes a row.
        /// </summary>
        public int? cysalinYear { get; set; }
        public int? cysalinApplyNo { get; set; }
        public int? cysalinDecideNo { get; set; }
        public int? cysalinPrePayYear { get; set; }
        public int? cysalinPrePayNo { get; set; }
        public int? cysalinApplySeq { get; set; }
        public int? cysalinDecideSeq { get; set; }
        public string cysalinPayeeNo { get; set; }
        public string cysalinPayeeName { get; set; }
        public int? cysalinOutlayYear { get; set; }
        public string cysalinOutlayCode { get; set; }
        public string cysalinBgtSourceCode { get; set; }
        public string cysalinAccKind { get; set; }
        public string cysalinBizCode { get; set; }
        /// <summary>
        /// Stays nullable like the entity's money, so a row whose money is NULL maps to null rather
        /// than to zero.
        /// </summary>
        public decimal? cysalinMoney { get; set; }
        public string cysalinMemo { get; set; }
        public string cysalinPlanCode { get; set; }
        public string cysalinExchNo { get; set; }
        public System.DateTime? cysalinExchMakeDate { get; set; }
        public System.DateTime? cysalinExchPassDate { get; set; }
        public string cysalinBgtDepCode { get; set; }
        public string tsbtemp { get; set; }
        public int? cysalinPayNoMapping { get; set; }
        public int? cysalinGroupNo { get; set; }
        public int? FK_VisaNo { get; set; }
        public int? FK_DetailNo { get; set; }
    }
}
