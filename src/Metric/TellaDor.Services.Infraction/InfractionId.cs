namespace TellaDor.Services.Infraction
{
    public enum InfractionId
    {
        DrivingWithHandbrake = 1,
        DrivingWithRaisedBox = 2,
        AccelerateInNeutralGear = 3,
        DirectionChangeWithElevatedForks = 4,
        SettedSpeedLimit = 5,
        BadCabPositioningDuringOperation = 6,
        ExcavatorUnloadingFromTooHigh = 7,
        DrivingWithArmOrBoomDeployedAGX = 8,
        DrivingWithShovelRaisedAGX = 9,
        DrivingWithLifterRaised = 10,
        NoLightsWhileDriving = 11,
        Kickstand = 12,
        TurnedRightOnUnloadAGX = 13,
        UnloadingCargoFromHighAGX = 14,
        ClosingTruckWithLowLoadAGX = 15,
        BucketCollisionWithLadder = 16,
        BucketCollisionWithWheel = 17,
        Collision = 32,
        ConeCollision = 33,
        InstructorCollision = 36,
        CollisionWithPipeline = 37,
        ForbiddenEntry = 40,
        DamagedLoad = 41,
        HighBrakeTemperatureDriving = 50,
        ExcavatorWrongIgnition = 60,
        CollisionWithTruckAGX = 415,
        CollisionWithDumperAGX = 416,
        CollisionWithExcavatorAGX = 417,
        CollisionWithWheelLoaderAGX = 418,
        CollisionWithCrusherAGX = 419,
        CollisionWithConeAGX = 420,
        ForbiddenContact = 428
    }
}
