/*
 * Declares one async call that submits a demand research request model and returns its result.
 */
using System.Threading.Tasks;

namespace Ixtania.XForms.Data.Interfaces.DemandResearch
{
    public interface IDemandResearchService
    {
        Task<DemandResearchResult> DemandResearchAsync(DemandResearchRequestModel model);
    }
}
