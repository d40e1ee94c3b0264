using ModelController;

namespace HL7000.Types
{
    /// <summary>
    /// Pipe section between two points of a measurement; it carries no data of its own.
    /// </summary>
    public class Pipe : ModelType
    {
        public Pipe(uint handle)
            : base(handle) { }

        public override void Update(Controller ctrlr)
        {
        }

        public override void Edit(Controller ctrlr)
        {
        }
    }
}
