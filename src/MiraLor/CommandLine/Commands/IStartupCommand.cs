using System.Threading.Tasks;

namespace MiraLor.CommandLine.Commands
{
    /// <summary>
    /// What the application does once its window is shown, as its command line asked (open a file,
    /// start a new document ...).
    /// </summary>
    public interface IStartupCommand
    {
        Task Execute();
    }
}
