/*
 * Checks the geometry and rules of patterns made by the offline factory, using Host.At to turn
 * plain numbers into length points. It covers how a rectangle's top-left and centre relate, with
 * and without rotation. It also checks that a polygon needs more than two points and that a stream
 * takes at most 8,000,000 points. Finally, AddOffset moves a pattern while a clone taken earlier
 * keeps the old position. The field initialiser builds one group per test instance, and every
 * shape uses the Si application.
 */
using System.Collections.Generic;
using System.Linq;
using Rendario.Common.Metadata;
using Rendario.Common.Quantities;
using Xunit;

namespace Rendario.Applications.SAL.Patterning.Tests
{
    public class PatternFactoryTests
    {
        private readonly IPatterning patterning = Host.CreatePatterning();

        private IPatterningApplication Silicon
        {
            get { return this.patterning.GetPatterningApplicationByName("Si"); }
        }

        [Fact]
        public void RectangleByTopLeft_ReportsTheMatchingCentre()
        {
            // Worked case: top-left (8, 23) and size 4×6 give the centre (8 + 4/2, 23 − 6/2) =
            // (10, 20), so y falls going down from the top-left.
            IPatternRectangle rectangle = this.patterning.PatternFactory.CreateRectangle(BeamType.FIB, this.Silicon, Host.At(8, 23), new Size<Length>(new Length(4), new Length(6)), new Length(1), new Angle(0));

            Assert.Equal(10.0, (double)rectangle.CenterLocation.X);
            Assert.Equal(20.0, (double)rectangle.CenterLocation.Y);
            Assert.Equal(8.0, (double)rectangle.TopLeftLocation.X);
            Assert.Equal(23.0, (double)rectangle.TopLeftLocation.Y);

            // After a quarter-turn rotation the given top-left must still read back as the
            // top-left. The comparison is to 9 decimal places, which allows rounding from the
            // rotation.
            IPatternRectangle rotated = this.patterning.PatternFactory.CreateRectangle(BeamType.FIB, this.Silicon, Host.At(8, 23), new Size<Length>(new Length(4), new Length(6)), new Length(1), new Angle(System.Math.PI / 2));

            Assert.Equal(8.0, (double)rotated.TopLeftLocation.X, 9);
            Assert.Equal(23.0, (double)rotated.TopLeftLocation.Y, 9);
        }

        [Fact]
        public void PolygonOfTwoPoints_IsRefused()
        {
            var points = new List<Point<Length>> { Host.At(0, 0), Host.At(1, 1) };

            // Two points are refused. The thrown SALPatterningException must itself wrap another
            // SALPatterningException.
            var error = Assert.Throws<SALPatterningException>(() => this.patterning.PatternFactory.CreatePolygon(BeamType.FIB, this.Silicon, points, new Length(1)));
            Assert.IsType<SALPatterningException>(error.InnerException);
        }

        [Fact]
        public void Stream_RefusesMoreThanEightMillionPoints()
        {
            IPatternStream stream = this.patterning.PatternFactory.CreateStream();

            stream.NumberOfPoints = 8000000;
            // 8,000,001 throws, and the failed set must leave the earlier 8,000,000 in place.
            Assert.Throws<SALPatterningException>(() => stream.NumberOfPoints = 8000001);
            Assert.Equal(8000000, stream.NumberOfPoints);
            // CreateStream takes no beam argument, yet the stream reports PatternStream.
            Assert.Equal(BeamType.PatternStream, stream.Beam);
        }

        [Fact]
        public void MovedRectangle_ReportsTheNewCentre_AndItsCloneTheOld()
        {
            IPatternRectangle rectangle = this.patterning.PatternFactory.CreateRectangleByCenterPoint(BeamType.FIB, this.Silicon, Host.At(1, 2), new Size<Length>(new Length(2), new Length(2)), new Length(1));
            // The clone is taken before the move and must not follow it, so it may not share its
            // location with the original.
            var clone = (IPatternRectangle)rectangle.Clone();

            // The centre moves from (1, 2) by (3, 4) to (4, 6).
            rectangle.AddOffset(new Length(3), new Length(4));

            Assert.Equal(4.0, (double)rectangle.CenterLocation.X);
            Assert.Equal(6.0, (double)rectangle.CenterLocation.Y);
            Assert.Equal(1.0, (double)clone.CenterLocation.X);
            Assert.Equal(2.0, (double)clone.CenterLocation.Y);
        }

        [Fact]
        public void MovedPolygon_ReportsItsNewPointsAndCentre_AndItsCloneTheOld()
        {
            var points = new List<Point<Length>> { Host.At(0, 0), Host.At(2, 0), Host.At(1, 3) };
            IPatternPolygon polygon = this.patterning.PatternFactory.CreatePolygon(BeamType.FIB, this.Silicon, points, new Length(1));
            // The centre is set by hand to (1, 1), not derived from the points. The move must
            // shift it along with them.
            polygon.CenterLocation = Host.At(1, 1);
            var clone = (IPatternPolygon)polygon.Clone();

            // Adding (10, 20) moves (0,0), (2,0), (1,3) to (10,20), (12,20), (11,23) and the
            // centre to (11, 21).
            polygon.AddOffset(10.0, 20.0);

            Assert.Equal(new[] { 10.0, 20.0, 12.0, 20.0, 11.0, 23.0 }, polygon.Points.SelectMany(p => new[] { (double)p.X, (double)p.Y }));
            Assert.Equal(11.0, (double)polygon.CenterLocation.Value.X);
            Assert.Equal(21.0, (double)polygon.CenterLocation.Value.Y);
            Assert.Equal(new[] { 0.0, 0.0, 2.0, 0.0, 1.0, 3.0 }, clone.Points.SelectMany(p => new[] { (double)p.X, (double)p.Y }));
            Assert.Equal(1.0, (double)clone.CenterLocation.Value.X);
            // ToString lists each point as xN and yN, then the depth as d, with plain numbers and
            // no units.
            Assert.Equal("Polygon(x0=10 y0=20 x1=12 y1=20 x2=11 y2=23 d=1)", polygon.ToString());
        }
    }
}
