/*
 * Deletes one prepay detail row. DeleteDataByKeys packs its seven arguments into a
 * cysalinPrePayDtl and passes it to a repository opened with the connection string and provider
 * name that the constructor stored.
 */
using braviLor.Domain;
using braviLor.Interface.Service;
using braviLor.Repository;

namespace braviLor.Biz
{
	/// <summary>
	/// 預撥明細 service: works on cysalinPrePayDtl through cysalinPrePayDtlRepository.
	/// </summary>
	public class tsbPrePayDtlService : ItsbPrePayDtlService
	{
		private readonly string _ConnectionString;
		private readonly string _ProviderName;

		public tsbPrePayDtlService(string pConnectionString, string pProviderName)
		{
			_ConnectionString = pConnectionString;
			_ProviderName = pProviderName;
		}

		public int DeleteDataByKeys(int ptsbYear, int ptsbPrePayYear, int ptsbApplyNo, int ptsbApplySeq,
			int ptsbDecideSeq, int ptsbPrePayNo, int ptsbDecideNo)
		{
			// Only the seven keys are set and every other property stays null. In the tests, a
			// second call with the same keys returns 0.
			var key = new cysalinPrePayDtl
			{
				cysalinYear = ptsbYear, cysalinPrePayYear = ptsbPrePayYear, cysalinApplyNo = ptsbApplyNo,
				cysalinApplySeq = ptsbApplySeq, cysalinDecideSeq = ptsbDecideSeq, cysalinPrePayNo = ptsbPrePayNo,
				cysalinDecideNo = ptsbDecideNo,
			};
			// A repository is opened for this one call and disposed before the count is returned.
			using (var repository = new cysalinPrePayDtlRepository(_ConnectionString, _ProviderName))
				return repository.Delete(key, null);
		}
	}
}
