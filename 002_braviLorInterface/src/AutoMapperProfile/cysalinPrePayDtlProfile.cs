/*
 * Registers two-way AutoMapper mappings between the cysalinPrePayDtl entity and its DTO, matching
 * members by name.
 */
using AutoMapper;
using braviLor.Domain;
using braviLor.Domain.DTOs;

namespace braviLor.Interface.AutoMapperProfile
{

    public class cysalinPrePayDtlProfile : Profile
    {
        public cysalinPrePayDtlProfile()
        {
            CreateMap<cysalinPrePayDtl, cysalinPrePayDtlDTO>();
            // The reverse map lets DTO input become an entity.
            CreateMap<cysalinPrePayDtlDTO, cysalinPrePayDtl>();
        }
    }
}
