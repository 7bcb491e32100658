using System.Threading.Tasks;
using DraveRix.Models.RespModel;

namespace DraveRix.Services
{
	/// <summary>
	/// A call to the server that ServicesDispatcher runs.
	/// </summary>
	public interface IService
	{
		Task<AbsRespModel> Execute();
	}
}
