/*
 * Checks that Joint.Create reads "lat" and "lng" with a comma decimal separator, e.g. "51,5"
 * becomes 51.5f.
 */
using HL7000.Types;
using Xunit;

namespace HL7000.Tests
{
    public class JointTests
    {
        [Fact]
        public void Update_ReadsCommaDecimalsAsDecimals()
        {
            TestController ctrl = new TestController();
            ctrl.NewDocument("root");
            Joint joint = new Joint(ctrl.CreateHandle("joint"));
            // The attributes are set before Create, since Create reads them.
            ctrl.SetTypeAttribute(joint, "lat", "51,5");
            ctrl.SetTypeAttribute(joint, "lng", "7,25");

            joint.Create(ctrl);

            Assert.Equal(51.5f, joint.Latitude);
            Assert.Equal(7.25f, joint.Longitude);
        }
    }
}
