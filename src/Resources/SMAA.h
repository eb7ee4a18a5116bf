// Placeholder: the SMAA shader header (SMAA.h) is not shipped with this project.
