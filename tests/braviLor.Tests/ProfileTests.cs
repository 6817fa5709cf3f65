/*
 * Round-trips an entity through the AutoMapper profile and checks that every entity property
 * reaches the DTO and comes back unchanged.
 */
using System;
using AutoMapper;
using braviLor.Domain;
using braviLor.Domain.DTOs;
using braviLor.Interface.AutoMapperProfile;
using Xunit;

public class ProfileTests
{
    [Fact]
    public void EntityMapsToDtoAndBackUnchanged()
    {
        var mapper = new MapperConfiguration(c => c.AddProfile<cysalinPrePayDtlProfile>()).CreateMapper();
        var entity = new cysalinPrePayDtl { cysalinYear = 115, cysalinMoney = 12.5m, cysalinPayeeName = "payee", cysalinExchMakeDate = new DateTime(2026, 1, 2), FK_DetailNo = 7 };

        var dto = mapper.Map<cysalinPrePayDtlDTO>(entity);
        var back = mapper.Map<cysalinPrePayDtl>(dto);

        // Each entity property needs a DTO property with the same name; otherwise GetProperty
        // returns null and the test fails with an exception.
        foreach (var property in typeof(cysalinPrePayDtl).GetProperties())
        {
            Assert.Equal(property.GetValue(entity), typeof(cysalinPrePayDtlDTO).GetProperty(property.Name).GetValue(dto));
            Assert.Equal(property.GetValue(entity), property.GetValue(back));
        }
    }
}
