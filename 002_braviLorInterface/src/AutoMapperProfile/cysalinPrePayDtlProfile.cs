using AutoMapper;
using braviLor.Domain;
using braviLor.Domain.DTOs;

namespace braviLor.Interface.AutoMapperProfile
{

    public class cysalinPrePayDtlProfile : Profile
    {
        protected override void Configure()
        {
            // Both directions are registered because each is a separate map; without the reverse,
            // DTO to entity conversion fails.
            Mapper.CreateMap<cysalinPrePayDtl, cysalinPrePayDtlDTO>();
            Mapper.CreateMap<cysalinPrePayDtlDTO, cysalinPrePayDtl>();
        }
    }
}
