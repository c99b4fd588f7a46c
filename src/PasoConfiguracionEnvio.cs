/*
 * Builds a wizard step where the user picks the folder of files to send to the server, chooses
 * whether to send the whole folder and whether to delete files after sending, and otherwise lists
 * individual files. The ConfiguracionInstalacion passed to the constructor is both source and
 * target: CargarDesdeMigracionVB6 copies its values into the controls, and ValidarAsync copies the
 * controls back into it once a path is given. The constructor runs InitializeComponent before
 * ConfigurarControles, which styles, positions and attaches every control.
 */
using BackupSystem.Client.Installer.Models;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace BackupSystem.Client.Installer.Forms;

/// <summary>
/// IPasoWizard is met through ValidarAsync, which does its work synchronously and wraps the answer
/// in a completed task.
/// </summary>
public class PasoConfiguracionEnvio : UserControl, IPasoWizard
{
    private IContainer components;
    private readonly Label _lblTitulo = new();
    private readonly Label _lblDescripcion = new();
    private readonly Label _lblRuta = new();
    private readonly TextBox _txtRuta = new();
    private readonly Button _btnExaminar = new();
    private readonly CheckBox _chkPorCarpeta = new();
    private readonly CheckBox _chkLimpieza = new();
    private readonly Label _lblFicheros = new();
    private readonly TextBox _txtFicheros = new();
    private readonly Label _lblEstado = new();
    /// <summary>
    /// Settings object supplied by the caller and shared with other steps; this step reads and
    /// writes its properties but cannot replace it, since the field is readonly.
    /// </summary>
    private readonly ConfiguracionInstalacion _config;

    public PasoConfiguracionEnvio(ConfiguracionInstalacion config)
    {
        _config = config;
        InitializeComponent();
        ConfigurarControles();
    }

    private void ConfigurarControles()
    {
        BackColor = Color.White;

        _lblTitulo.Text = "Configuración de envío";
        _lblTitulo.Font = new Font("Segoe UI",
            16, FontStyle.Bold);
        _lblTitulo.ForeColor = Color.FromArgb(26, 58, 92);
        _lblTitulo.Location = new Point(0, 20);
        _lblTitulo.AutoSize = true;

        _lblDescripcion.Text = "Indica dónde están los ficheros a enviar " +
            "al servidor.";
        _lblDescripcion.Font = new Font("Segoe UI", 10);
        _lblDescripcion.ForeColor = Color.FromArgb(100, 100, 100);
        _lblDescripcion.Location = new Point(0, 60);
        _lblDescripcion.AutoSize = true;

        _lblRuta.Text = "Carpeta de ficheros:";
        _lblRuta.Font = new Font("Segoe UI", 10, FontStyle.Bold);
        _lblRuta.ForeColor = Color.FromArgb(50, 50, 50);
        _lblRuta.Location = new Point(0, 105);
        _lblRuta.AutoSize = true;

        _txtRuta.Font = new Font("Segoe UI", 10);
        _txtRuta.Location = new Point(0, 128);
        _txtRuta.Size = new Size(420, 28);

        _btnExaminar.Text = "...";
        _btnExaminar.Font = new Font("Segoe UI", 10);
        _btnExaminar.Location = new Point(428, 127);
        _btnExaminar.Size = new Size(40, 28);
        _btnExaminar.FlatStyle = FlatStyle.Flat;
        // The folder dialog runs on a new STA thread, which common dialogs require, so the click
        // handler returns at once and the UI thread keeps running while the dialog is open.
        _btnExaminar.Click += (s, e) =>
        {
            var thread = new System.Threading.Thread(() =>
            {
                using var dlg = new FolderBrowserDialog
                {
                    Description = "Selecciona la carpeta de ficheros",
                    ShowNewFolderButton = true
                };
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    // Necesitamos invocar en el hilo de UI
                    var ruta = dlg.SelectedPath;
                    Invoke(() => _txtRuta.Text = ruta);
                }
            });
            // The apartment state must be set before Start; it cannot be changed once the thread
            // is running.
            thread.SetApartmentState(System.Threading.ApartmentState.STA);
            thread.Start();
        };

        _chkPorCarpeta.Text = "Enviar todos los ficheros de la carpeta";
        _chkPorCarpeta.Font = new Font("Segoe UI", 10);
        _chkPorCarpeta.Location = new Point(0, 170);
        _chkPorCarpeta.AutoSize = true;
        // Checking the box hides the per-file list because the whole folder is sent; unchecking
        // shows it again. The handler runs only on a change, so the list starts visible with the
        // box unchecked.
        _chkPorCarpeta.CheckedChanged += (s, e) =>
        {
            _lblFicheros.Visible = !_chkPorCarpeta.Checked;
            _txtFicheros.Visible = !_chkPorCarpeta.Checked;
        };

        _chkLimpieza.Text = "Eliminar ficheros tras el envío";
        _chkLimpieza.Font = new Font("Segoe UI", 10);
        _chkLimpieza.Location = new Point(0, 200);
        _chkLimpieza.AutoSize = true;

        _lblFicheros.Text = "Ficheros específicos (uno por línea):";
        _lblFicheros.Font = new Font("Segoe UI",
            10, FontStyle.Bold);
        _lblFicheros.ForeColor = Color.FromArgb(50, 50, 50);
        _lblFicheros.Location = new Point(0, 235);
        _lblFicheros.AutoSize = true;

        _txtFicheros.Font = new Font("Courier New", 9);
        _txtFicheros.Location = new Point(0, 258);
        _txtFicheros.Size = new Size(540, 80);
        _txtFicheros.Multiline = true;
        _txtFicheros.ScrollBars = ScrollBars.Vertical;

        _lblEstado.Font = new Font("Segoe UI", 9);
        _lblEstado.Location = new Point(0, 350);
        _lblEstado.AutoSize = true;
        _lblEstado.ForeColor = Color.Gray;

        AutoScroll = true;
        // The status label, the lowest control, sits at y 350; a minimum scroll height of 400
        // keeps it reachable through a scroll bar when the step is shorter than that.
        AutoScrollMinSize = new Size(0, 400);

        Controls.Add(_lblTitulo);
        Controls.Add(_lblDescripcion);
        Controls.Add(_lblRuta);
        Controls.Add(_txtRuta);
        Controls.Add(_btnExaminar);
        Controls.Add(_chkPorCarpeta);
        Controls.Add(_chkLimpieza);
        Controls.Add(_lblFicheros);
        Controls.Add(_txtFicheros);
        Controls.Add(_lblEstado);
    }

    /// <summary>
    /// Fills the controls from values already held in _config. Setting _chkPorCarpeta.Checked to
    /// true fires its handler, which hides the file list.
    /// </summary>
    public void CargarDesdeMigracionVB6()
    {
        _txtRuta.Text = _config.RutaFicheros;
        _chkPorCarpeta.Checked = _config.PorCarpeta;
        _chkLimpieza.Checked = _config.LimpiezaPostEnvio;

        // Cargar ItemsZipper
        if (_config.ItemsZipper?.Count > 0)
        {
            // A null or empty ItemsZipper leaves the text box unchanged. Otherwise each item
            // becomes one line holding its path, joined with CRLF, as the file list expects.
            _txtFicheros.Text = string.Join("\r\n",
                _config.ItemsZipper.Select(i =>
                i.Ruta));
        }

        // Green text marks a successful load, matching the red used by ValidarAsync for errors.
        _lblEstado.ForeColor = Color.Green;
        _lblEstado.Text = "Configuración cargada desde VB6 ✓";
    }

    /// <summary>
    /// Fails only when the path is empty or whitespace, showing the reason in red and leaving
    /// _config untouched; otherwise it stores the trimmed path and both flags and succeeds.
    /// </summary>
    public Task<bool> ValidarAsync()
    {
        if (string.IsNullOrWhiteSpace(_txtRuta.Text))
        {
            _lblEstado.ForeColor = Color.Red;
            _lblEstado.Text = "La ruta de ficheros es obligatoria.";
            return Task.FromResult(false);
        }

        _config.RutaFicheros = _txtRuta.Text.Trim();
        _config.PorCarpeta = _chkPorCarpeta.Checked;
        _config.LimpiezaPostEnvio = _chkLimpieza.Checked;

        // When the whole folder is sent, the file list is not read, so _config.Ficheros keeps
        // whatever it held before.
        if (!_chkPorCarpeta.Checked)
        {
            // Splitting on the newline alone leaves a trailing carriage return that Trim removes.
            // For "a.txt\r\n\r\nb.txt" the split gives "a.txt\r", "\r" and "b.txt", trimming gives
            // "a.txt", "" and "b.txt", and the filter keeps "a.txt" and "b.txt".
            _config.Ficheros = _txtFicheros.Text
                .Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(f => f.Trim())
                .Where(f => !string.IsNullOrEmpty(f))
                .ToList();
        }

        return Task.FromResult(true);
    }

    protected override void Dispose(bool disposing)
    {
        // InitializeComponent in this class never assigns components, so the null check lets
        // disposal go straight on to base.Dispose, which also disposes the child controls.
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Font-based auto scaling with a 7 by 15 reference size lets WinForms rescale the fixed pixel
    /// layout when the actual font differs.
    /// </summary>
    private void InitializeComponent()
    {
        SuspendLayout();
        AutoScaleDimensions = new SizeF(7F, 15F);
        AutoScaleMode = AutoScaleMode.Font;
        Name = "PasoConfiguracionEnvio";
        ResumeLayout(false);
    }
}
