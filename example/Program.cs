/*
 * Runs the library end to end against the database named in args[0]. It takes a new number from
 * getSystemNo, inserts two detail rows under that number, reads them back and maps one to a DTO.
 * Finally it deletes the second row through tsbPrePayDtlService.
 */
using System;
using System.Data.Common;
using System.Data.SqlClient;
using AutoMapper;
using braviLor.Biz;
using braviLor.Domain;
using braviLor.Domain.DTOs;
using braviLor.Interface.AutoMapperProfile;
using braviLor.Repository;
using MyLibrary;

namespace braviLor.Example
{
	/// <summary>
	/// Uses the library once through each layer; the argument is the SQL Server connection string.
	/// </summary>
	public class Program
	{
		public static void Main(string[] args)
		{
			string connectionString = args[0];
			const string providerName = "System.Data.SqlClient";
			// Registers the SqlClient factory under the provider name that the repository and the
			// service are later given.
			DbProviderFactories.RegisterFactory(providerName, SqlClientFactory.Instance);
			DataBaseExt.ConnectionString = connectionString;
			IMapper mapper = new MapperConfiguration(c => c.AddProfile<cysalinPrePayDtlProfile>()).CreateMapper();

			int prePayNo = new braviLorBase01().getSystemNo(115, connectionString);
			Console.WriteLine("getSystemNo(115): " + prePayNo);

			using (var repository = new cysalinPrePayDtlRepository(connectionString, providerName))
			{
				foreach (int applyNo in new[] { 1, 2 })
				{
					// applyNo 1 and 2 give money 1500 and 3000. All other keys are equal, so the
					// two rows differ only in cysalinApplyNo.
					var detail = new cysalinPrePayDtl
					{
						cysalinYear = 115, cysalinApplyNo = applyNo, cysalinDecideNo = 1, cysalinPrePayYear = 115,
						cysalinPrePayNo = prePayNo, cysalinApplySeq = 1, cysalinDecideSeq = 1, cysalinMoney = 1500m * applyNo,
					};
					Console.WriteLine("Insert apply " + applyNo + ": " + repository.Insert(detail));
				}
				var rows = repository.Select(new cysalinPrePayDtl { cysalinYear = 115, cysalinPrePayNo = prePayNo });
				Console.WriteLine("Select: " + rows.Count + " rows");
				// Throws when Select returned no rows.
				cysalinPrePayDtlDTO dto = mapper.Map<cysalinPrePayDtlDTO>(rows[0]);
				Console.WriteLine("DTO: apply " + dto.cysalinApplyNo + ", money " + dto.cysalinMoney);
			}

			var service = new tsbPrePayDtlService(connectionString, providerName);
			// These seven keys match only the second inserted row (apply 2), not the first.
			Console.WriteLine("DeleteDataByKeys apply 2: " + service.DeleteDataByKeys(115, 115, 2, 1, 1, prePayNo, 1));
		}
	}
}
