using BackupSystem.Client.Installer.Models;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace BackupSystem.Client.Installer.Forms;

/// <summary>
/// Shows the steps one at a time. "Siguiente" moves on only when the current step validates; on
/// the last step it reads "Finalizar" and closes the wizard with DialogResult.OK. Given the old VB6
/// client's settings file, it loads it before showing and starts the steps on the migrated values.
/// </summary>
public class FormWizard : Form
{
    private readonly Panel _panelPaso = new();
    private readonly Button _btnSiguiente = new();
    private readonly UserControl[] _pasos;
    private int _indice;

    public FormWizard(ConfiguracionInstalacion config, string rutaMigracionVB6 = null)
    {
        var pasoEnvio = new PasoConfiguracionEnvio(config);
        var pasoTareas = new PasoConfiguracionTareas(config);
        _pasos = new UserControl[] { pasoEnvio, pasoTareas };

        Text = "Instalación del cliente de copias";
        ClientSize = new Size(600, 480);
        FormBorderStyle = FormBorderStyle.FixedDialog;
        MaximizeBox = false;
        StartPosition = FormStartPosition.CenterScreen;
        BackColor = Color.White;

        _panelPaso.Location = new Point(24, 8);
        _panelPaso.Size = new Size(556, 410);

        _btnSiguiente.Font = new Font("Segoe UI", 10);
        _btnSiguiente.Location = new Point(470, 432);
        _btnSiguiente.Size = new Size(110, 32);
        _btnSiguiente.Click += BtnSiguiente_Click;

        foreach (var paso in _pasos)
        {
            paso.Dock = DockStyle.Fill;
            _panelPaso.Controls.Add(paso);
        }

        Controls.Add(_panelPaso);
        Controls.Add(_btnSiguiente);
        MostrarPaso(0);

        if (rutaMigracionVB6 != null)
        {
            MigracionVB6.Cargar(rutaMigracionVB6, config);
            pasoEnvio.CargarDesdeMigracionVB6();
            // The old client compressed these items, so compression stays on.
            if (config.ItemsZipper.Count > 0)
            {
                pasoTareas.HabilitarCompresion();
            }
        }
    }

    private void MostrarPaso(int indice)
    {
        _indice = indice;
        for (var i = 0; i < _pasos.Length; i++)
        {
            _pasos[i].Visible = i == indice;
        }
        _btnSiguiente.Text = indice == _pasos.Length - 1 ? "Finalizar" : "Siguiente";
    }

    private async void BtnSiguiente_Click(object sender, EventArgs e)
    {
        if (!await ((IPasoWizard)_pasos[_indice]).ValidarAsync())
        {
            return;
        }

        if (_indice < _pasos.Length - 1)
        {
            MostrarPaso(_indice + 1);
            return;
        }

        DialogResult = DialogResult.OK;
        Close();
    }
}
