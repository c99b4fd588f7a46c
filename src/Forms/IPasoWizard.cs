using System.Threading.Tasks;

namespace BackupSystem.Client.Installer.Forms;

/// <summary>
/// A wizard step. ValidarAsync checks what the user entered and, when it is valid, copies it into
/// the shared configuration.
/// </summary>
public interface IPasoWizard
{
    Task<bool> ValidarAsync();
}
