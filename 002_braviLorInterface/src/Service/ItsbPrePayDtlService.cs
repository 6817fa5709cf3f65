/*
 * Declares a single service operation that deletes data matched by seven integer key values and
 * returns an int.
 */
using braviLor.Domain;
using braviLor.Domain.DTOs;


namespace braviLor.Interface.Service
{
    public interface ItsbPrePayDtlService 
    {
      
  
     
        int DeleteDataByKeys(int ptsbYear 
, int ptsbPrePayYear 
, int ptsbApplyNo 
, int ptsbApplySeq 
, int ptsbDecideSeq 
, int ptsbPrePayNo 
, int ptsbDecideNo);

      

    }
}
