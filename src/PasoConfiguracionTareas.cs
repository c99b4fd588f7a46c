/*
 * Builds a wizard step for three scheduled tasks, compression, sending and shutdown, each shown as
 * a group with a checkbox that turns the task on and a text box for its time. Each checkbox's
 * CheckedChanged handler enables or disables its own time box, so the boxes follow the checkboxes
 * after the first change. By default compression is off at 20:00, sending is on at 22:30 and
 * shutdown is off at 23:00. HabilitarCompresion lets other code switch compression on, and
 * ValidarAsync copies all six values into the shared ConfiguracionInstalacion and always succeeds.
 */
using BackupSystem.Client.Installer.Models;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace BackupSystem.Client.Installer.Forms;

public class PasoConfiguracionTareas : UserControl, IPasoWizard
{
    private IContainer components;
    private readonly Label _lblTitulo = new();
    private readonly Label _lblDescripcion = new();
    private readonly GroupBox _grpComprimir = new();
    private readonly CheckBox _chkComprimir = new();
    private readonly Label _lblHoraCompr = new();
    private readonly TextBox _txtHoraCompr = new();
    private readonly GroupBox _grpEnviar = new();
    private readonly CheckBox _chkEnviar = new();
    private readonly Label _lblHoraEnviar = new();
    private readonly TextBox _txtHoraEnviar = new();
    private readonly GroupBox _grpApagar = new();
    private readonly CheckBox _chkApagar = new();
    private readonly Label _lblHoraApagar = new();
    private readonly TextBox _txtHoraApagar = new();
    /// <summary>
    /// Settings object supplied by the caller and shared with other steps; ValidarAsync writes the
    /// task flags and times into it.
    /// </summary>
    private readonly ConfiguracionInstalacion _config;

    public PasoConfiguracionTareas(ConfiguracionInstalacion config)
    {
        _config = config;
        InitializeComponent();
        ConfigurarControles();
    }

    private void ConfigurarControles()
    {
        BackColor = Color.White;

        _lblTitulo.Text = "Tareas programadas";
        _lblTitulo.Font = new Font("Segoe UI",
            16, FontStyle.Bold);
        _lblTitulo.ForeColor = Color.FromArgb(26, 58, 92);
        _lblTitulo.Location = new Point(0, 20);
        _lblTitulo.AutoSize = true;

        _lblDescripcion.Text = "Configura cuándo se ejecutarán " +
            "las tareas automáticas.";
        _lblDescripcion.Font = new Font("Segoe UI", 10);
        _lblDescripcion.ForeColor = Color.FromArgb(100, 100, 100);
        _lblDescripcion.Location = new Point(0, 60);
        _lblDescripcion.AutoSize = true;

        // Grupo Compresión
        _grpComprimir.Text = "🗜 Compresión";
        _grpComprimir.Font = new Font("Segoe UI", 10);
        _grpComprimir.Location = new Point(0, 100);
        _grpComprimir.Size = new Size(540, 70);

        _chkComprimir.Text = "Habilitar compresión automática";
        _chkComprimir.Font = new Font("Segoe UI", 10);
        _chkComprimir.Location = new Point(16, 24);
        _chkComprimir.AutoSize = true;
        // Ties the compression time box to its checkbox; the same pattern is repeated for sending
        // and shutdown.
        _chkComprimir.CheckedChanged += (s, e) =>
        {
            _txtHoraCompr.Enabled = _chkComprimir.Checked;
        };

        _lblHoraCompr.Text = "Hora:";
        _lblHoraCompr.Font = new Font("Segoe UI", 10);
        _lblHoraCompr.Location = new Point(320, 26);
        _lblHoraCompr.AutoSize = true;

        _txtHoraCompr.Text = "20:00";
        _txtHoraCompr.Font = new Font("Segoe UI", 10);
        _txtHoraCompr.Location = new Point(360, 24);
        _txtHoraCompr.Size = new Size(60, 24);
        // The box starts disabled to match the unchecked checkbox, since the handler runs only on
        // later changes and would not set this initial state.
        _txtHoraCompr.Enabled = false;

        // Controls inside a group box are positioned relative to the group, so the offsets 16, 320
        // and 360 are measured from its corner.
        _grpComprimir.Controls.Add(_chkComprimir);
        _grpComprimir.Controls.Add(_lblHoraCompr);
        _grpComprimir.Controls.Add(_txtHoraCompr);

        // Grupo Envío
        _grpEnviar.Text = "📤 Envío";
        _grpEnviar.Font = new Font("Segoe UI", 10);
        _grpEnviar.Location = new Point(0, 185);
        _grpEnviar.Size = new Size(540, 70);

        _chkEnviar.Text = "Habilitar envío automático";
        _chkEnviar.Font = new Font("Segoe UI", 10);
        _chkEnviar.Location = new Point(16, 24);
        _chkEnviar.AutoSize = true;
        // Sending is on by default. Checked is set before the handler is attached, so it does not
        // fire here, and the time box stays enabled because nothing disables it.
        _chkEnviar.Checked = true;
        _chkEnviar.CheckedChanged += (s, e) =>
        {
            _txtHoraEnviar.Enabled = _chkEnviar.Checked;
        };

        _lblHoraEnviar.Text = "Hora:";
        _lblHoraEnviar.Font = new Font("Segoe UI", 10);
        _lblHoraEnviar.Location = new Point(320, 26);
        _lblHoraEnviar.AutoSize = true;

        _txtHoraEnviar.Text = "22:30";
        _txtHoraEnviar.Font = new Font("Segoe UI", 10);
        _txtHoraEnviar.Location = new Point(360, 24);
        _txtHoraEnviar.Size = new Size(60, 24);

        _grpEnviar.Controls.Add(_chkEnviar);
        _grpEnviar.Controls.Add(_lblHoraEnviar);
        _grpEnviar.Controls.Add(_txtHoraEnviar);

        // Grupo Apagado
        _grpApagar.Text = "⏻ Apagado";
        _grpApagar.Font = new Font("Segoe UI", 10);
        _grpApagar.Location = new Point(0, 270);
        _grpApagar.Size = new Size(540, 70);

        _chkApagar.Text = "Apagar equipo tras el envío";
        _chkApagar.Font = new Font("Segoe UI", 10);
        _chkApagar.Location = new Point(16, 24);
        _chkApagar.AutoSize = true;
        _chkApagar.CheckedChanged += (s, e) =>
        {
            _txtHoraApagar.Enabled = _chkApagar.Checked;
        };

        _lblHoraApagar.Text = "Hora:";
        _lblHoraApagar.Font = new Font("Segoe UI", 10);
        _lblHoraApagar.Location = new Point(320, 26);
        _lblHoraApagar.AutoSize = true;

        _txtHoraApagar.Text = "23:00";
        _txtHoraApagar.Font = new Font("Segoe UI", 10);
        _txtHoraApagar.Location = new Point(360, 24);
        _txtHoraApagar.Size = new Size(60, 24);
        // Starts disabled to match the unchecked shutdown checkbox, for the same reason as the
        // compression box.
        _txtHoraApagar.Enabled = false;

        _grpApagar.Controls.Add(_chkApagar);
        _grpApagar.Controls.Add(_lblHoraApagar);
        _grpApagar.Controls.Add(_txtHoraApagar);

        Controls.Add(_lblTitulo);
        Controls.Add(_lblDescripcion);
        Controls.Add(_grpComprimir);
        Controls.Add(_grpEnviar);
        Controls.Add(_grpApagar);
    }

    /// <summary>
    /// Sets both the checkbox and the time box, so the box ends up enabled even when the checkbox
    /// was already checked and CheckedChanged does not fire.
    /// </summary>
    public void HabilitarCompresion()
    {
        _chkComprimir.Checked = true;
        _txtHoraCompr.Enabled = true;
    }

    /// <summary>
    /// Always returns true. Each time is stored trimmed as plain text without parsing, and it is
    /// saved even when its task is disabled.
    /// </summary>
    public Task<bool> ValidarAsync()
    {
        _config.ComprimirHabilitado = _chkComprimir.Checked;
        _config.ComprimirHora = _txtHoraCompr.Text.Trim();
        _config.EnviarHabilitado = _chkEnviar.Checked;
        _config.EnviarHora = _txtHoraEnviar.Text.Trim();
        _config.ApagarHabilitado = _chkApagar.Checked;
        _config.ApagarHora = _txtHoraApagar.Text.Trim();
        return Task.FromResult(true);
    }

    protected override void Dispose(bool disposing)
    {
        // Disposes the container created in InitializeComponent; base.Dispose then disposes the
        // groups and the controls inside them.
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Creates the components container that Dispose releases and sets font-based auto scaling for
    /// the control.
    /// </summary>
    private void InitializeComponent()
    {
        components = new Container();
        AutoScaleMode = AutoScaleMode.Font;
    }
}
