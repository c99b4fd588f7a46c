using System.Collections.Generic;

namespace BackupSystem.Client.Installer.Models;

/// <summary>
/// Settings of the backup client, filled step by step by the wizard.
/// </summary>
public class ConfiguracionInstalacion
{
    public string RutaFicheros { get; set; }
    public bool PorCarpeta { get; set; }
    public bool LimpiezaPostEnvio { get; set; }
    public List<ItemZipper> ItemsZipper { get; set; } = new();
    public List<string> Ficheros { get; set; } = new();

    public bool ComprimirHabilitado { get; set; }
    public string ComprimirHora { get; set; }
    public bool EnviarHabilitado { get; set; }
    public string EnviarHora { get; set; }
    public bool ApagarHabilitado { get; set; }
    public string ApagarHora { get; set; }
}
