/*
 * Checks that a ConjointDesign looks up versions by their Version number rather than by position,
 * and that a version's tasks are indexed from 0 in the order added, whether added singly or as a
 * range; a version never added gives null.
 */
using BRASATEC.Data;
using Xunit;

namespace BRASATEC.Data.Tests
{
    public class ConjointDesignTests
    {
        [Fact]
        public void HoldsTasksByVersion()
        {
            ConjointTask task1 = new ConjointTask();
            ConjointTask task2 = new ConjointTask();
            ConjointDesignVersion version = new ConjointDesignVersion();
            version.Version = 2;
            version.AddTask(task1);
            version.AddTaskRange(new ConjointTask[] { task2 });

            ConjointDesign design = new ConjointDesign();
            design.AddVersion(version);
            Assert.Same(task2, design[2][1]);
            Assert.Equal(2, design[2].NumTasks);
            Assert.Null(design[1]);
        }
    }
}
