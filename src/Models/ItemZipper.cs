namespace BackupSystem.Client.Installer.Models;

/// <summary>
/// A folder or file that the old VB6 client compressed before sending.
/// </summary>
public class ItemZipper
{
    public string Nombre { get; set; }
    public string Ruta { get; set; }
    public string Tipo { get; set; }
}
