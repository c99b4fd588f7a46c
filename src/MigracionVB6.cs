using BackupSystem.Client.Installer.Models;
using System.IO;
using System.Text;

namespace BackupSystem.Client.Installer;

/// <summary>
/// Reads the settings file of the old VB6 client (INI style, one Clave=Valor a line) into the
/// configuration. Sections, blank lines and other keys are skipped.
/// </summary>
public static class MigracionVB6
{
    public static void Cargar(string ruta, ConfiguracionInstalacion config)
    {
        // The VB6 client writes its settings in the system's ANSI code page.
        foreach (var linea in File.ReadAllLines(ruta, Encoding.Default))
        {
            var igual = linea.IndexOf('=');
            if (igual < 0)
            {
                continue;
            }

            var valor = linea.Substring(igual + 1).Trim();
            switch (linea.Substring(0, igual).Trim())
            {
                case "RutaFicheros":
                    config.RutaFicheros = valor;
                    break;
                case "PorCarpeta":
                    config.PorCarpeta = valor == "1";
                    break;
                case "LimpiezaPostEnvio":
                    config.LimpiezaPostEnvio = valor == "1";
                    break;
                case "ItemZipper":
                    var partes = valor.Split('|');
                    if (partes.Length == 3)
                    {
                        config.ItemsZipper.Add(new() { Nombre = partes[0], Ruta = partes[1], Tipo = partes[2] });
                    }
                    break;
            }
        }
    }
}
