using UnityEngine;

namespace FastShadowReceiver
{
    /// <summary>
    /// Transform change prediction provider. See PredictNextFramePositionChanges() & PredictNextFrameEulerAngleChanges().
    /// </summary>
    public interface ITransformPredictor
    {
        /// <summary>
        /// BOUNDS OF the difference between position change on next frame and position change on this frame. For example if biggest position change on previous and this frame changed position on X by +-0.5 and on Y by +-0.2 and you predict that on next frame these values changed to +-1.0 and +-0.1 then this method should return bounds vector (X = (1.0 - 0.5) * 2 = 1.0, Y = (0.2 - 0.1) * 2 = 0.2, vector z is empty)
        /// </summary>
        /// <returns></returns>
        Bounds PredictNextFramePositionChanges();
        /// <summary>
        /// BOUNDS OF the difference between angle change on next frame and angle change on this frame. For example if biggest angle change on previous and this frame changed angle on X axis by +-10 and on Y axis by +-12 and you predict that on next frame these values changed to +-10 and +-20 then this method should return bounds vector (X = (10 - 10) * 2 = 0, Y = (20 - 12) * 2 = 16, Z vector is empty)
        /// </summary>
        /// <returns></returns>
        Bounds PredictNextFrameEulerAngleChanges();
    }
}
