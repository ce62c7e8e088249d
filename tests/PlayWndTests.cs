using Xunit;
public class PlayWndTests {
  [Fact] public void Smoke() { var c = new wfPlayWndCtrl.PlayWndCtrl(); Assert.NotNull(c); }
}
