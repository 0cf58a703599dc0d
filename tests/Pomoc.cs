using System;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Forms shown under Xvfb, and the keys and mouse a user would send.
/// </summary>
internal static class Pomoc
{
    public static Form Pokaz(params Control[] kontrolki)
    {
        Form forma = new Form();
        int y = 5;
        foreach (Control k in kontrolki)
        {
            k.Top = y;
            y += k.Height + 5;
            forma.Controls.Add(k);
        }
        forma.Show();
        Application.DoEvents();
        return forma;
    }

    public static KeyEventArgs Klawisz(Control c, Keys klawisz)
    {
        KeyEventArgs e = new KeyEventArgs(klawisz);
        Wywolaj(c, "OnKeyDown", e);
        return e;
    }

    public static KeyPressEventArgs Znak(Control c, char znak)
    {
        KeyPressEventArgs e = new KeyPressEventArgs(znak);
        Wywolaj(c, "OnKeyPress", e);
        return e;
    }

    public static void Wywolaj(Control c, string metoda, EventArgs e)
    {
        c.GetType().GetMethod(metoda, BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] { e.GetType() }, null).Invoke(c, new object[] { e });
    }

    public static T Pole<T>(object o, string nazwa)
    {
        for (Type t = o.GetType(); t != null; t = t.BaseType)
        {
            FieldInfo f = t.GetField(nazwa, BindingFlags.NonPublic | BindingFlags.Instance);
            if (f != null)
            {
                return (T)f.GetValue(o);
            }
        }
        throw new MissingFieldException(nazwa);
    }

    /// <summary>The error that the control's error provider of that name shows.</summary>
    public static string Blad(Control c, string dostawca)
    {
        return Pole<ErrorProvider>(c, dostawca).GetError(c);
    }

    /// <summary>Moves the focus from one control to another, raising Leave as a user does.</summary>
    public static void Przejdz(Control z, Control na)
    {
        z.Focus();
        Application.DoEvents();
        na.Focus();
        Application.DoEvents();
    }
}
