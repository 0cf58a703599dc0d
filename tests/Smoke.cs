using System.Windows.Forms;
using Infra.Formy;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class Smoke
{
    [Fact]
    public void Tworzy()
    {
        var f = new Form();
        var c = new InfraCombo();
        f.Controls.Add(c);
        f.Show();
        Assert.False(c._IsOk());
        Assert.NotNull(c.DajIkoneBledu());
        var t = new InfraTextBox(); f.Controls.Add(t);
        var n = new InfraNumericEdit(); f.Controls.Add(n);
        var d = new InfraDopisywanieTextBox(); f.Controls.Add(d);
        var e = new InfraExpanderPanel(); f.Controls.Add(e);
        e.Rozwiniety = true;
        f.Close();
    }
}
