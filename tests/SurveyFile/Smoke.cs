using Xunit;
namespace Evmeria.Tests.SurveyFile
{
    public class Smoke { [Fact] public void Runs() { Assert.True(true); } }
}
