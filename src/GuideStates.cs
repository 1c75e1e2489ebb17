/// <summary>
/// States of GuideCTL: each lesson STEPn is followed by its practice round STEPnPRACTICE.
/// </summary>
public enum GuideStates {
  STEP1,
  STEP1PRACTICE,
  STEP2,
  STEP2PRACTICE,
  STEP3,
  STEP3PRACTICE,
  STEP4,
  STEP4PRACTICE,
  FINISHGUIDE
}
