using BackupSystem.Client.Installer.Forms;
using BackupSystem.Client.Installer.Models;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace BackupSystem.Client.Installer.Tests;

public class FormWizardTests : IDisposable
{
    private readonly ConfiguracionInstalacion _config = new();
    private FormWizard _wizard;

    public FormWizardTests() => Abrir();

    // As Program.Main does, with its optional argument.
    private void Abrir(string rutaMigracionVB6 = null)
    {
        // Reopening keeps the same _config, so values set before reopening still reach the new
        // wizard.
        _wizard?.Dispose();
        _wizard = new FormWizard(_config, rutaMigracionVB6);
        // Showing the form is needed because child Visible stays false on a hidden form, and the
        // step-visibility assertions depend on it.
        _wizard.Show();
    }

    public void Dispose() => _wizard.Dispose();

    private static IEnumerable<Control> Todos(Control raiz) =>
        raiz.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(Todos(c)));

    /// <summary>
    /// Exactly one step of each type must exist in the whole tree.
    /// </summary>
    private T Paso<T>() where T : Control => Todos(_wizard).OfType<T>().Single();

    /// <summary>
    /// The index follows the parent-before-children walk order. In the send step, 0 is the path box
    /// and 1 is the file list.
    /// </summary>
    private static T Buscar<T>(Control paso, int indice = 0) where T : Control =>
        Todos(paso).OfType<T>().ElementAt(indice);

    private static CheckBox Casilla(Control paso, string texto) =>
        Todos(paso).OfType<CheckBox>().Single(c => c.Text == texto);

    /// <summary>
    /// The wizard's own button is the only one parented directly to the form. Buttons inside the
    /// steps are skipped, and Single fails if the form ever holds two.
    /// </summary>
    private Button Siguiente => Todos(_wizard).OfType<Button>().Single(b => b.Parent == _wizard);

    [Fact]
    public void PasoEnvio_GuardaRutaRecortadaIndicadoresYFicheros()
    {
        var envio = Paso<PasoConfiguracionEnvio>();
        Buscar<TextBox>(envio, 0).Text = "  /datos/envio  ";
        Casilla(envio, "Eliminar ficheros tras el envío").Checked = true;
        Buscar<TextBox>(envio, 1).Text = "a.txt\r\n\r\n b.txt \r\n";

        Siguiente.PerformClick();

        Assert.Equal("/datos/envio", _config.RutaFicheros);
        Assert.False(_config.PorCarpeta);
        Assert.True(_config.LimpiezaPostEnvio);
        Assert.Equal(new[] { "a.txt", "b.txt" }, _config.Ficheros);
        Assert.False(envio.Visible);
        Assert.True(Paso<PasoConfiguracionTareas>().Visible);
        Assert.Equal("Finalizar", Siguiente.Text);
    }

    [Fact]
    public void PasoEnvio_SinRutaSeQuedaYNoTocaLaConfiguracion()
    {
        var envio = Paso<PasoConfiguracionEnvio>();
        Buscar<TextBox>(envio, 0).Text = "   ";
        Buscar<TextBox>(envio, 1).Text = "a.txt";

        Siguiente.PerformClick();

        Assert.True(envio.Visible);
        // A failed validation leaves the configuration untouched.
        Assert.Contains(Todos(envio), c => c.Text == "La ruta de ficheros es obligatoria.");
        Assert.Null(_config.RutaFicheros);
        Assert.Empty(_config.Ficheros);
    }

    [Fact]
    public void PasoEnvio_PorCarpetaOcultaLaListaYConservaFicheros()
    {
        // This is set after the wizard was built, so the typed list replaces it only when sending
        // file by file.
        _config.Ficheros = new List<string> { "previo.txt" };
        var envio = Paso<PasoConfiguracionEnvio>();
        var lista = Buscar<TextBox>(envio, 1);
        Buscar<TextBox>(envio, 0).Text = "/datos";
        lista.Text = "nuevo.txt";

        Casilla(envio, "Enviar todos los ficheros de la carpeta").Checked = true;
        Assert.False(lista.Visible);
        Siguiente.PerformClick();

        Assert.True(_config.PorCarpeta);
        Assert.Equal(new[] { "previo.txt" }, _config.Ficheros);
    }

    [Fact]
    public void PasoTareas_CasillasHabilitanHorasYFinalizarGuardaTodo()
    {
        Buscar<TextBox>(Paso<PasoConfiguracionEnvio>(), 0).Text = "/datos";
        Siguiente.PerformClick();
        var tareas = Paso<PasoConfiguracionTareas>();
        var comprimir = Casilla(tareas, "Habilitar compresión automática");
        var enviar = Casilla(tareas, "Habilitar envío automático");
        var horaComprimir = Buscar<TextBox>(tareas, 0);
        var horaEnviar = Buscar<TextBox>(tareas, 1);
        var horaApagar = Buscar<TextBox>(tareas, 2);

        comprimir.Checked = true;
        Assert.True(horaComprimir.Enabled);
        enviar.Checked = false;
        Assert.False(horaEnviar.Enabled);
        horaComprimir.Text = " 7:5 ";
        horaApagar.Text = "23:45 ";

        Siguiente.PerformClick();

        Assert.True(_config.ComprimirHabilitado);
        // The hour is trimmed but not padded.
        Assert.Equal("7:5", _config.ComprimirHora);
        Assert.False(_config.EnviarHabilitado);
        Assert.Equal("22:30", _config.EnviarHora);
        Assert.False(_config.ApagarHabilitado);
        Assert.Equal("23:45", _config.ApagarHora);
        Assert.Equal(DialogResult.OK, _wizard.DialogResult);
        Assert.False(_wizard.Visible);
    }

    [Fact]
    public void MigracionVB6_MuestraLosValoresYHabilitaCompresion()
    {
        var ruta = Path.GetTempFileName();
        File.WriteAllLines(ruta, new[]
        {
            "[Configuracion]",
            "RutaFicheros=D:\\Datos\\Envio",
            "PorCarpeta=0",
            "",
            "LimpiezaPostEnvio=1",
            "ItemZipper=Nominas|D:\\Datos\\Nominas|Carpeta",
            "Otra=1",
            "ItemZipper=Facturas|D:\\Datos\\facturas.mdb|Fichero"
        });
        // The file is deleted right after construction, so the wizard must read it entirely while
        // being built.
        try
        {
            Abrir(ruta);
        }
        finally
        {
            File.Delete(ruta);
        }
        // Only the second field of each ItemZipper entry is kept, in file order. Blank and
        // unrelated keys are ignored.
        var lineas = new[] { "D:\\Datos\\Nominas", "D:\\Datos\\facturas.mdb" };
        var envio = Paso<PasoConfiguracionEnvio>();
        var tareas = Paso<PasoConfiguracionTareas>();

        Assert.Equal("D:\\Datos\\Envio", Buscar<TextBox>(envio, 0).Text);
        Assert.False(Casilla(envio, "Enviar todos los ficheros de la carpeta").Checked);
        Assert.True(Casilla(envio, "Eliminar ficheros tras el envío").Checked);
        Assert.Equal(string.Join("\r\n", lineas), Buscar<TextBox>(envio, 1).Text);
        Assert.Contains(Todos(envio), c => c.Text == "Configuración cargada desde VB6 ✓");
        Assert.True(Casilla(tareas, "Habilitar compresión automática").Checked);
        Assert.True(Buscar<TextBox>(tareas, 0).Enabled);

        Siguiente.PerformClick();

        Assert.Equal(lineas, _config.Ficheros);
    }
}
