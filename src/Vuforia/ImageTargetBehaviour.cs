/*
 * Concrete component subclass adding nothing to its abstract Vuforia base.
 */
namespace Vuforia
{
    public class ImageTargetBehaviour : ImageTargetAbstractBehaviour
    {

    }
}
