using AutoMapper;
using braviLor.Domain;
using braviLor.Domain.DTOs;

namespace braviLor.Interface.AutoMapperProfile
{
    public class cysalinPrePayDtlProfile : Profile
    {
        protected override void Configure() 
        {
            // Both directions are registered so DTOs sent back by callers can be mapped onto
            // stored records.
            Mapper.CreateMap<cysalinPrePayDtl, cysalinPrePayDtlDTO>();
            Mapper.CreateMap<cysalinPrePayDtlDTO, cysalinPrePayDtl>();
        }
    }
}
