namespace braviLor.Biz
{
	/// <summary>
	/// Thin business-layer facade: holds no state and passes every call straight to
	/// braviLor.DAT.braviLor01, so behaviour on missing years or rows is whatever that
	/// layer does.
	/// </summary>
	public class braviLorBase01
	{
		///--------------------------------------------------
		/// <summary>
		/// 取得 學年度系統ID
		/// Get 學年度系統ID
		/// </summary>
		/// <param name="tmpDefault_Year">當學年度</param>
		/// <param name="tmpConnectionTxt">DB連結字串</param>
		/// <returns>int</returns>
		public int getSystemNo(int tmpDefault_Year, string tmpConnectionTxt)
		{
			// A new data-access object is made per call, so nothing is shared between calls.
			braviLor.DAT.braviLor01 baseDB = new braviLor.DAT.braviLor01();
			return baseDB.getSystemNo(tmpDefault_Year, tmpConnectionTxt);

		}

		///--------------------------------------------------
		/// <summary>
		/// 刪除 預撥資料檔
		/// Del 預撥資料檔
		/// </summary>
		/// <param name="tmptsbYear">tmptsbYear</param>
		/// <param name="tmptsbApplyNo">tmptsbApplyNo</param>
		/// <param name="tmptsbDecideNo">tmptsbDecideNo</param>
		/// <param name="tmptsbPrePayYear">tmptsbPrePayYear</param>
		/// <param name="tmptsbPrePayNo">tmptsbPrePayNo</param>
		/// <returns>void</returns>
		public void Del_cysalinPrePayDtl(int tmptsbYear, int tmptsbApplyNo, int tmptsbDecideNo, int tmptsbPrePayYear, int tmptsbPrePayNo)
		{
			// Unlike getSystemNo, no connection string is passed here; the data layer chooses the
			// connection itself.
			braviLor.DAT.braviLor01 baseDB = new braviLor.DAT.braviLor01();
			baseDB.Del_cysalinPrePayDtl(tmptsbYear, tmptsbApplyNo, tmptsbDecideNo, tmptsbPrePayYear, tmptsbPrePayNo);
		}

		///--------------------------------------------------
		/// <summary>
		/// 刪除 預撥資料檔
		/// Del 預撥資料檔_NoTrigger
		/// </summary>
		/// <param name="tmptsbYear">tmptsbYear</param>
		/// <param name="tmptsbApplyNo">tmptsbApplyNo</param>
		/// <param name="tmptsbDecideNo">tmptsbDecideNo</param>
		/// <param name="tmptsbPrePayYear">tmptsbPrePayYear</param>
		/// <param name="tmptsbPrePayNo">tmptsbPrePayNo</param>
		/// <returns>void</returns>
		public void Del_cysalinPrePayDtl_NoTrigger(int tmptsbYear, int tmptsbApplyNo, int tmptsbDecideNo, int tmptsbPrePayYear, int tmptsbPrePayNo)
		{
			// Same five-part key as Del_cysalinPrePayDtl; only the data-layer method differs, per its
			// name without firing the trigger.
			braviLor.DAT.braviLor01 baseDB = new braviLor.DAT.braviLor01();
			baseDB.Del_cysalinPrePayDtl_NoTrigger(tmptsbYear, tmptsbApplyNo, tmptsbDecideNo, tmptsbPrePayYear, tmptsbPrePayNo);
		}


	} //end class
}  //end namespace
